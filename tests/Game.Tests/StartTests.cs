/*
 * Tests the start-up path: the service objects, the language chosen on the first run, guest and
 * Facebook logins, and the data sync on the Loading scene. It also covers the maintenance and
 * old-version refusals and entering the StartMenu scene. The network tests call SINETCMD
 * coroutines directly with a Recorder as listener and read the response type it collected after a
 * short wait. The Facebook login state is static, so it is set before the clicks and cleared in
 * finally.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsAtLogoCreatesItsServicesAndLoadsLogin()
        {
            Play.Start();

            // Start-up must create all eleven named service objects, and SI.Instance must be the
            // SI component on _SIGO_.
            foreach (string name in new[] { "_SIGO_", "_SINET_", "_SINETCMD_", "_SIABM_", "_SIUI_", "_SIUTIL_", "_SILOADING_", "_SIDEFINE_", "_SIINFO_", "_SISOUND_", "_SIATLAS_" })
                Assert.NotNull(GameObject.Find(name));
            Assert.Same(SI.Instance, GameObject.Find("_SIGO_").GetComponent<SI>());
            Assert.Equal("Login", Application.loadedLevelName);
            Assert.NotNull(UILogin.Instance());
        }

        [Fact]
        public void TheLanguageChosenOnTheFirstRunIsSavedAndALaterStartSkipsTheWindow()
        {
            Play.Start();
            Assert.NotNull(Play.Find("UILanguage"));

            // Choosing GM saves LANGUAGE as 4 and closes the window.
            Play.Do("send UILanguage OnClickLang BtnGM", "wait 0.5");

            Assert.Equal(4, PlayerPrefs.GetInt("LANGUAGE"));
            Assert.Equal(SILANGUAGE.LANG.GM, SILANGUAGE.Instance.lang);
            Assert.Null(Play.Find("UILanguage"));

            // Restart keeps the same PlayerPrefs folder, so the saved language is read and the
            // window is skipped.
            Play.Restart();
            Assert.Null(Play.Find("UILanguage"));
            Assert.Equal(SILANGUAGE.LANG.GM, SILANGUAGE.Instance.lang);
        }

        [Fact]
        public void AGuestLogsInKeepsItsUserIdAndGoesToLoading()
        {
            Play.Start();
            Play.LogInAsGuest();

            Assert.Contains("login_guest", Play.Server.Commands);
            // The guest login gets user id 1, stores it in PlayerPrefs under user_id and starts
            // with the data's 10000 gold.
            Assert.Equal(1, SIINFO.Instance.UserInfo.id);
            Assert.Equal(10000, SIINFO.Instance.UserInfo.gold);
            Assert.Equal(1, PlayerPrefs.GetInt("user_id"));
            Assert.Equal("Loading", Application.loadedLevelName);
        }

        [Theory]
        [InlineData("tristan@example.org")]
        [InlineData("")]
        public void AFacebookLoginReadsTheProfileAndFriendsAndGoesToLoading(string email)
        {
            Play.Start();
            // Fakes a Facebook session with an id, a name, an email and one friend. The empty
            // email case checks that the server stores exactly what was given.
            Facebook.LogIn("fb_42", "Tristan", email, "fb_friend_1", "Lancelot");
            try
            {
                Play.Do("send UILanguage OnClickLang BtnEN", "wait 0.5", "send UILogin OnClickLogin BtnLogin", "wait 1");
            }
            finally
            {
                Facebook.LogOut();
            }

            Assert.Contains("login_facebook", Play.Server.Commands);
            Assert.Equal(email, (string)Play.Server.Data["player"]["user"]["email"]);
            Assert.Equal("Tristan", SIINFO.Instance.UserInfo.username);
            Assert.Equal("fb_42", SIINFO.Instance.UserInfo.facebook_id);
            Assert.Equal("Lancelot", SIINFO.Instance.DictFriendInfo["fb_friend_1"].username);
            Assert.Equal("Loading", Application.loadedLevelName);
        }

        [Fact]
        public void LoadingSyncsTheDataPatchesTheBundlesAndShowsStart()
        {
            Play.Start();
            // A device whose locale writes decimals with a comma.
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            // The comma culture is set before the login, so the parsed decimals 3.5 and 0.99 below
            // must come out the same under it.
            CultureInfo.CurrentCulture = comma;
            Play.LogInAsGuest();
            Play.Do("wait 2");

            // These counts come from the server's data: 8 heroes defined, 76 sounds, 5 owned
            // heroes and meta version 5.
            Assert.Equal(5, SIINFO.Instance.Meta.server_version);
            Assert.Equal(8, SIINFO.Instance.DictHumanData.Count);
            Assert.Equal(76, SIINFO.Instance.DictSoundData.Count);
            Assert.Equal(5, SIINFO.Instance.DictHumanInfo.Count);
            Assert.Equal(3.5f, SIINFO.Instance.DictBattleStageData[1].enemy_att_speed);
            Assert.Contains(SIINFO.Instance.DictShopData.Values, p => p.price_en == 0.99f);
            Assert.Equal(SIABM.EState.Ready, SIABM.Instance.State);
            // Every listed bundle must be loaded and the atlas and sync ready before the Start
            // label appears.
            Assert.All(SIINFO.Instance.DictAssetBundleData.Values, b => Assert.NotNull(b.bundle));
            Assert.True(SIATLAS.Instance.Ready);
            Assert.True(SIINFO.Instance.SyncReady);
            Assert.Equal("lang_038", Play.Text("LoadingManager/Start"));
            Assert.True(Play.Find("LoadingManager/Start").activeInHierarchy);
        }

        [Theory]
        [InlineData("maintain", 1, "lang_109 02:00")]
        [InlineData("server_version", 4, "lang_110")]
        public void MaintenanceOrAnOldVersionRefusesPlayAndYesQuits(string key, int value, string notice)
        {
            Play.Start(setup: s =>
            {
                // maintain = 1 must show lang_109 followed by maintain_end_time. A server_version
                // of 4, below the data's 5, must show lang_110.
                s.Data["meta"][key] = value;
                s.Data["meta"]["maintain_end_time"] = " 02:00";
            });
            Play.LogInAsGuest();
            Play.Do("wait 2");

            Assert.Equal(notice, Play.Text("UINoticeWindow/Desc"));
            Assert.False(Play.Find("LoadingManager/Start").activeInHierarchy);

            // In both cases the Start button stays hidden, and Yes quits the application.
            Play.Do("send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            Assert.True(Application.HasQuit);
        }

        [Fact]
        public void StartEntersTheStartMenuWithTheTopMenu()
        {
            Play.Start();
            Play.EnterGame();

            Assert.Equal("StartMenu", Application.loadedLevelName);
            Assert.Equal("10,000", Play.Text("UITopMenu/GoldNum"));
            Assert.Equal("50", Play.Text("UITopMenu/CashNum"));
        }

        [Fact]
        public void AFailedRequestShowsTheNetworkErrorAndEndsAsError()
        {
            Play.Start();
            // With the server gone, every request fails.
            Play.Server.Dispose();
            Recorder recorder = new Recorder();

            SINETCMD.Instance.StartCoroutine(SINETCMD.Instance.show_meta(recorder));
            Play.Do("wait 0.1");

            // The failed show_meta must reach the listener as ERROR and also show lang_102.
            Assert.Equal(ENetworkResponseType.ERROR, recorder.Responses[0].GetValid());
            Assert.Equal("lang_102", Play.Text("UINoticeWindow/Desc"));

            // A failed bundle listing loads nothing, and whoever waits for the bundles goes on.
            bool ready = false;
            // The handler is added before Sync starts, so its completion is caught.
            SIABM.Instance.OnReady += () => ready = true;
            SIABM.Instance.StartCoroutine(SIABM.Instance.Sync());
            Play.Do("wait 0.1");
            Assert.True(ready);
        }

        [Fact]
        public void ACode201ReplyIsNoDataAndKeepsWhatWasStored()
        {
            Play.Start();
            Recorder recorder = new Recorder();
            SIDEFINE.PvpEnemyTeam before = SIINFO.Instance.PvpEnemyTeam;

            // Enemy 999 is asked for, and the reply must reach the listener as NO_DATA while
            // SIINFO keeps the same PvpEnemyTeam object.
            SINETCMD.Instance.StartCoroutine(SINETCMD.Instance.show_pvp_enemy_team(recorder, 999));
            Play.Do("wait 0.1");

            Assert.Equal(ENetworkResponseType.NO_DATA, recorder.Responses[0].GetValid());
            Assert.Same(before, SIINFO.Instance.PvpEnemyTeam);
        }
    }
}

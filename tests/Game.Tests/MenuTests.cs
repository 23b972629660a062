/*
 * Covers the top bar, the action point refill, options, mail, the shop and its gacha, real-money
 * purchases, resuming, coupons and screenshots. Each test starts a new server with the user's
 * action points, gold and gems set through StartWith and enters the StartMenu scene. Results are
 * read from UI labels and sprites, SIINFO, PlayerPrefs, the audio source, and the server's data
 * and command log. GoogleIAB's paid switch is static, so the purchase test turns it on only inside
 * try and restores it in finally.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Writes ap, gold and cash into the server's user record before the server starts, then
        /// logs in and enters the game. Gold defaults to 10000 and cash to 50, the values the
        /// assertions below start from.
        /// </summary>
        private static void StartWith(int ap, int gold = 10000, int cash = 50)
        {
            Play.Start(setup: s =>
            {
                s.Data["player"]["user"]["ap"] = ap;
                s.Data["player"]["user"]["gold"] = gold;
                s.Data["player"]["user"]["cash"] = cash;
            });
            Play.EnterGame();
        }

        [Fact]
        public void TheTopBarShowsMoneyWithSeparatorsTheKnivesTheTimerAndTheMailMark()
        {
            StartWith(ap: 3, gold: 1234567);

            // Gold is shown with a comma between each group of three digits: 1234567 becomes
            // 1,234,567.
            Assert.Equal("1,234,567", Play.Text("UITopMenu/GoldNum"));
            // Knife1 to Knife5 stand for action points: with ap 3, exactly three are active.
            Assert.Equal(3, Enumerable.Range(1, 5).Count(i => Play.Find("UITopMenu/Knife" + i).activeSelf));
            // Just after login, the refill countdown shows minutes 04 or 05 in mm:ss form.
            Assert.Matches(@"^0[45]:\d\d$", Play.Text("UITopMenu/TimeLeft"));
            Assert.False(Play.Get<UISprite>("UITopMenu/NewMark").enabled);

            // The mail mark lights only after the PvpMap scene has loaded, and the mail test below
            // loads that scene first for the same reason.
            Play.Do("send _SILOADING_ LoadAsync PvpMap", "wait 1");
            Assert.True(Play.Get<UISprite>("UITopMenu/NewMark").enabled);
        }

        [Fact]
        public void ActionPointsRefillWhenTheTimerRunsOut()
        {
            StartWith(ap: 4);

            // 301 seconds of game time is enough for one refill from 4 to the full 5. The refill
            // is reported to the server as do_update_ap, and a full bar shows FULL instead of a
            // countdown.
            Play.Do("wait 301");

            Assert.Contains("do_update_ap", Play.Server.Commands);
            Assert.Equal(5, SIINFO.Instance.UserInfo.ap);
            Assert.Equal("FULL", Play.Text("UITopMenu/TimeLeft"));
        }

        [Fact]
        public void OptionsAreSavedAndALanguageChangeRestartsInTheNewLanguage()
        {
            StartWith(ap: 5);
            // One LeftArrow on the BGM slider must land on 0.875.
            Play.Do("send UITopMenu OnClickOption BtnOption", "wait 0.5", "send SliderBGM OnKey LeftArrow", "send ToggleVibrate OnClick");

            // The same volume must appear in SIINFO, in PlayerPrefs under BGM_VOL and on the BGM
            // audio source, so every place that holds it is written.
            Assert.Equal(0.875f, SIINFO.Instance.bgmVolume);
            Assert.Equal(0.875f, PlayerPrefs.GetFloat("BGM_VOL"));
            Assert.Equal(0.875f, BGMPlayer.Instance.GetComponent<AudioSource>().volume);
            // A new device vibrates; the toggle turns it off.
            Assert.False(SIINFO.Instance.isVibrate);
            Assert.Equal(0, PlayerPrefs.GetInt("VIBRATE"));

            // Picking French and confirming must return to the Login scene. LANGUAGE is saved as
            // 5, SILANGUAGE switches to FR and the meta is marked dirty.
            Play.Do("send UIOption OnClickLanguage LanguageButton", "wait 0.5", "send UILanguage OnClickLang BtnFR", "wait 0.5",
                "send UIOption OnClickConfirm ConfirmButton", "wait 1");

            Assert.Equal("Login", Application.loadedLevelName);
            Assert.Equal(5, PlayerPrefs.GetInt("LANGUAGE"));
            Assert.Equal(SILANGUAGE.LANG.FR, SILANGUAGE.Instance.lang);
            Assert.True(SIINFO.Instance.Meta.dirty);
        }

        [Fact]
        public void TakingAMailRewardCreditsItAndRemovesTheLetter()
        {
            StartWith(ap: 5);
            // Mail opens only after PvpMap has loaded. The server's data holds three letters.
            Play.Do("send _SILOADING_ LoadAsync PvpMap", "wait 1", "send UITopMenu OnClickMail BtnMail", "wait 0.5");
            Assert.Equal(3, Object.FindObjectsOfType(typeof(UIMailItem)).Length);

            Play.Do("send UIMailItem OnClickGet BtnGet", "wait 0.5");

            Assert.Contains("do_get_mail_reward", Play.Server.Commands);
            // Taking one reward adds 1000 gold to the default 10000, giving 11000, and leaves two
            // letters both in SIINFO and as UIMailItem objects.
            Assert.Equal(11000, SIINFO.Instance.UserInfo.gold);
            Assert.Equal(2, SIINFO.Instance.MailItemList.Count);
            Assert.Equal(2, Object.FindObjectsOfType(typeof(UIMailItem)).Length);

            // A letter the server no longer holds is refused, and the screen is not left waiting.
            Play.Server.Data["player"]["mail"].AsArray().Clear();
            Play.Do("send UIMailItem OnClickGet BtnGet", "wait 0.5");
            Assert.Equal(0, Play.Count<SandTimer>());
        }

        [Fact]
        public void ShopTabsShowTheirProducts()
        {
            StartWith(ap: 5);
            // The active tab's button uses the large_buttons_on sprite. The gold tab lists one
            // product and the item tab four.
            Play.Do("send UITopMenu OnClickGold BtnGold", "wait 0.2");
            Assert.Equal("large_buttons_on", Play.Get<UISprite>("UIShopList/BtnGold").spriteName);
            Assert.Single(Object.FindObjectsOfType(typeof(UIShopIcon)));

            Play.Do("send UIShopList OnClickTab BtnItem", "wait 0.2");
            Assert.Equal(4, Object.FindObjectsOfType(typeof(UIShopIcon)).Length);
        }

        [Fact]
        public void BuyingAHeroWithGemsOpensTheGachaViewAndTooFewGemsOfferTheGemTab()
        {
            StartWith(ap: 5, cash: 50);
            // From 50 gems, a hero costs 30 and leaves 20. It adds a sixth hero to the five the
            // login syncs and opens GatchaUI.
            Play.Do("send UITopMenu OnClickCash BtnCash", "wait 0.2", "send UIShopList OnClickTab BtnHero", "wait 0.2",
                "send ShopItemTemplate OnClickBuy BtnBuy", "wait 0.5", "send UINoticeWindow OnClickYes BtnYes", "wait 0.5");

            Assert.Contains("do_purchase_item", Play.Server.Commands);
            Assert.Equal(20, SIINFO.Instance.UserInfo.cash);
            Assert.Equal(6, SIINFO.Instance.DictHumanInfo.Count);
            Assert.True(Play.Find("GatchaUI").activeSelf);

            // A second hero at 20 gems must be refused with lang_105. Yes on that notice switches
            // to the gem tab, and no gems are taken.
            Play.Do("send GatchaUI OnClickConfirm ConfirmButton", "wait 0.5", "send ShopItemTemplate OnClickBuy BtnBuy", "wait 0.5");
            Assert.Equal("lang_105", Play.Text("UINoticeWindow/Desc"));
            Play.Do("send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            Assert.Equal("large_buttons_on", Play.Get<UISprite>("UIShopList/BtnCash").spriteName);
            Assert.Equal(20, SIINFO.Instance.UserInfo.cash);
        }

        [Fact]
        public void GemsForRealMoneyAreCreditedOnlyWhenPaid()
        {
            StartWith(ap: 5, cash: 50);
            // While GoogleIAB reports no payment, confirming a gem product must neither credit
            // gems nor send do_purchase_cash.
            Play.Do("send UITopMenu OnClickCash BtnCash", "wait 0.2", "send ShopItemTemplate OnClickBuy BtnBuy", "wait 0.5",
                "send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            Assert.Equal(50, SIINFO.Instance.UserInfo.cash);
            Assert.DoesNotContain("do_purchase_cash", Play.Server.Commands);

            // Turned back off in finally, so a failing step cannot leave later tests with payments
            // that succeed.
            GoogleIAB.SetPaid(true);
            try
            {
                Play.Do("send ShopItemTemplate OnClickBuy BtnBuy", "wait 0.5", "send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            }
            finally
            {
                GoogleIAB.SetPaid(false);
            }
            // A paid purchase must be recorded with do_purchase_cash and consumed with
            // do_consume_product. It adds 10 gems, 50 to 60, in SIINFO and on the top bar.
            Assert.Contains("do_purchase_cash", Play.Server.Commands);
            Assert.Contains("do_consume_product", Play.Server.Commands);
            Assert.Equal(60, SIINFO.Instance.UserInfo.cash);
            Assert.Equal("60", Play.Text("UITopMenu/CashNum"));
        }
    
        [Fact]
        public void TheGachaViewShowsTheNewHeroDrawsAgainForTenPercentLessAndClosesToTheTopMenu()
        {
            StartWith(ap: 5, cash: 100);
            Play.Do("send UITopMenu OnClickCash BtnCash", "wait 0.2", "send UIShopList OnClickTab BtnHero", "wait 0.2",
                "send ShopItemTemplate OnClickBuy BtnBuy", "wait 0.5", "send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            // The newest hero is taken as the last value of DictHumanInfo, and its HumanData
            // supplies the expected attack, name and grade.
            SIDEFINE.HumanInfo drawn = SIINFO.Instance.DictHumanInfo.Values.Last();
            SIDEFINE.HumanData hero = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, drawn.human_id);

            Assert.Equal(hero.attack.ToString(), Play.Text("GatchaUI/AttackPower/Label"));
            Assert.Equal(hero.name, Play.Text("GatchaUIFront/Name"));
            // Star01 to Star06 are separate objects, and as many must be active as the hero's
            // grade.
            Assert.Equal(hero.grade, Enumerable.Range(1, 6).Count(i => Play.Find("GatchaUIFront/Star0" + i).activeSelf));
            // A child named Point002 under HumanPivot shows that the drawn hero's model was placed
            // there.
            Assert.NotNull(SIUTIL.Instance.FindChild(Play.Find("GatchaUI/HumanPivot").transform, "Point002"));
            // Drawing again costs 27, the 30 gem price less 10 percent. The top menu stays hidden
            // while the gacha view is open.
            Assert.Equal("27", Play.Text("GatchaUI/OnceAgainPrice"));
            Assert.Null(Play.Find("UITopMenu"));

            Play.Do("send GatchaUI OnClickOnceAgain OnceAgainButton", "wait 0.5", "send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            // From 100 gems, 30 for the first hero leaves 70, and 27 for the second leaves 43. The
            // second draw makes seven heroes.
            Assert.Equal(43, SIINFO.Instance.UserInfo.cash);
            Assert.Equal(7, SIINFO.Instance.DictHumanInfo.Count);

            Play.Do("send GatchaUI OnClickConfirm ConfirmButton", "wait 0.5");
            Assert.False(Play.Find("GatchaUI").activeSelf);
            Assert.False(Play.Find("GatchaUIFront").activeSelf);
            // Confirming hides both gacha views, and the top bar shows the 43 gems left.
            Assert.Equal("43", Play.Text("UITopMenu/CashNum"));
        }

        [Fact]
        public void ResumingRefetchesTheUserAndTheMeta()
        {
            StartWith(ap: 4);
            // Counting the commands first lets the check below see only the requests the resume
            // sends.
            int before = Play.Server.Commands.Count;
            // Gold is changed only on the server, so the client can show 777 only by fetching the
            // user again.
            Play.Server.Data["player"]["user"]["gold"] = 777;

            // Real time passes here, not game time, before the pause and resume.
            System.Threading.Thread.Sleep(1500);
            Play.Do("pause", "resume");

            // The resume must send exactly show_userinfo and then show_meta, and nothing else.
            Assert.Equal(new[] { "show_userinfo", "show_meta" }, Play.Server.Commands.Skip(before));
            Assert.Equal(777, SIINFO.Instance.UserInfo.gold);
            // The refill that began at the login goes on: the time left is not restarted.
            Assert.InRange(SIINFO.Instance.APTimeLeft, 1, 299);
        }

        [Fact]
        public void ATypedCouponIsRedeemedOnceAndAWrongOneIsRefused()
        {
            StartWith(ap: 5);
            // An unknown code must be refused with the server's message, and the gems stay at 50.
            Play.Do("send UITopMenu OnClickCoupon BtnCoupon", "wait 0.5", "send Input value NOPE",
                "send UICoupon OnClickConfirm BtnConfirm", "wait 0.5");
            Assert.Equal("no such coupon", Play.Text("UINoticeWindow/Desc"));
            Assert.Equal(50, SIINFO.Instance.UserInfo.cash);

            Play.Do("send UINoticeWindow OnClickYes BtnYes", "send Input value WELCOME", "send UICoupon OnClickConfirm BtnConfirm", "wait 0.5");
            // WELCOME adds 100 gems, 50 to 150, and closes the coupon window.
            Assert.Equal(150, SIINFO.Instance.UserInfo.cash);
            Assert.Equal("150", Play.Text("UITopMenu/CashNum"));
            Assert.Null(Play.Find("UICoupon"));

            // A second WELCOME must not reach the confirm window or change the server's 150 gems.
            // After the notice, Exit must close the coupon window.
            Play.Do("send UICouponConfirm OnClickConfirm", "wait 0.1", "send UITopMenu OnClickCoupon BtnCoupon", "wait 0.5",
                "send Input value WELCOME", "send UICoupon OnClickConfirm BtnConfirm", "wait 0.5");
            Assert.Null(Play.Find("UICouponConfirm"));
            Assert.Equal(150, (int)Play.Server.Data["player"]["user"]["cash"]);
            Play.Do("send UINoticeWindow OnClickYes BtnYes", "send UICoupon OnClickExit", "wait 0.1");
            Assert.Null(Play.Find("UICoupon"));
        }

        [Fact]
        public void SpaceSavesAScreenshot()
        {
            StartWith(ap: 5);

            // The screenshot lands in the PlayerPrefs folder, which Restart also sets as
            // Application.DataFolder.
            Play.Do("key Space");

            Assert.True(File.Exists(Path.Combine(Play.PrefsFolder, "Screenshot.png")));
        }
    }
}

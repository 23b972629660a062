/*
 * Plays the battle flow end to end through scripted steps. Each test starts the game through Play,
 * optionally rewriting the GameServer's data in a setup callback first. It then walks from the
 * battle map into a stage and checks UI objects, DominationManager state, SIINFO user data and the
 * commands the server received. Stage builds that callback by editing the first record of
 * list_battle_stagedata, and EasyStage adds hero experience on top of it. ToBattleMap, StartStage
 * and ClearStage chain script steps, and each later step assumes the scene the earlier one left.
 * The waits between steps give scene loads, tweens and battle timers time to run, while WaitFor
 * polls up to a bound wherever the duration varies.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>Stage 1 against one enemy of the given hero data, level and attack interval.</summary>
        private static Action<GameServer> Stage(int enemy, int level, string attackSpeed, Action<GameServer> more = null)
        {
            // The returned callback only edits data and is handed to Play.Start as its setup. The
            // optional more callback runs after the three fields are written, so it can also
            // override them. For example, Stage(8, 30, "2.0") makes the first stage record name
            // hero data 8 as its fixed enemy at level 30, with enemy_att_speed set to the string
            // "2.0".
            return s =>
            {
                // Only the first stage record is changed. The attack speed is stored as a string
                // while the id and level are stored as ints.
                var stage = s.Data["lists"]["list_battle_stagedata"][0];
                stage["fixed_human_id_01"] = enemy;
                stage["fixed_human_level_01"] = level;
                stage["enemy_att_speed"] = attackSpeed;
                more?.Invoke(s);
            };
        }

        /// <summary>
        /// Starts with the given setup, enters the game and loads BattleMap. The one-second wait
        /// lets that load finish before a test looks for the map's objects.
        /// </summary>
        private static void ToBattleMap(Action<GameServer> setup = null)
        {
            Play.Start(setup: setup);
            Play.EnterGame();
            Play.Do("send _SILOADING_ LoadAsync BattleMap", "wait 1");
        }

        /// <summary>
        /// Opens the team window, selects CurrentStageIndex 1 and presses battle start. The
        /// four-second wait covers the tip and the scene load: in the stage-start test the tip is
        /// up after 0.6 s and the scene is Domination two seconds later.
        /// </summary>
        private static void StartStage(Action<GameServer> setup)
        {
            ToBattleMap(setup);
            Play.Do("send _SIUI_ OpenUI BattleTeam", "wait 0.5", "send _SIINFO_ CurrentStageIndex 1",
                "send UIBattleTeam OnClickBattleStart BtnBattle", "wait 4");
        }

        /// <summary>
        /// Read on every access, so each check sees whichever instance is current at that moment.
        /// </summary>
        private static DominationManager Manager { get { return DominationManager.Instance; } }

        [Fact]
        public void TheBattleMapPlaysMusicShowsTheTabsAndGoesHome()
        {
            ToBattleMap();

            Assert.StartsWith("music_main_title", BGMPlayer.Instance.GetComponent<AudioSource>().clip.name);
            Assert.NotNull(Play.Find("UITopMenu"));
            // The checks after these steps expect the item inventory to be open and the team
            // window to be gone, not both at once.
            Play.Do("send _SIUI_ OpenUI BattleTeam", "wait 0.5", "send UIBattleTeam OnClickItem", "wait 0.5");
            Assert.NotNull(Play.Find("UIBattleItemInventory"));
            Assert.Null(Play.Find("UIBattleTeam"));

            // The inventory is exited before the home button is pressed, and the test ends only
            // once StartMenu is the loaded scene.
            Play.Do("send UIBattleItemInventory OnClickExit", "send BattleMapManager OnClickHome BtnHome", "wait 1");
            Assert.Equal("StartMenu", Application.loadedLevelName);
        }

        [Fact]
        public void StartingAStageSpendsAnActionPointShowsATipAndLoadsTheBattle()
        {
            ToBattleMap();
            Play.Do("send _SIUI_ OpenUI BattleTeam", "wait 0.5");
            // A hero picked while the last one's model still loads (a bundle load here takes a frame)
            // leaves one model.
            foreach (int id in new[] { 4, 5 })
                Object.FindObjectsOfType(typeof(UIHumanListIcon)).Cast<UIHumanListIcon>().First(i => i.HumanInfoID == id).gameObject.SendMessage("OnClick");
            // Only Animators whose direct parent is PivotPosition are counted, so animators nested
            // inside a model's own children do not raise the count.
            Play.Do("wait 1");
            Assert.Single(Play.Find("UIBattleTeam/PivotPosition").GetComponentsInChildren<Animator>().Where(a => a.transform.parent.name == "PivotPosition"));

            // This test picks stage index 2, whose record no setup edits. The 0.6 s wait is long
            // enough for the tip to show but too short for the scene load.
            Play.Do("send _SIINFO_ CurrentStageIndex 2", "send UIBattleTeam OnClickBattleStart BtnBattle", "wait 0.6");

            Assert.Equal(4, SIINFO.Instance.UserInfo.ap);
            // The enemy list built for the stage has two entries, and after the load MaxEnemyNum
            // in the battle scene matches that count.
            Assert.Equal(2, SIINFO.Instance.CurrentBattleEnemyList.Count);
            Assert.True(Play.Find("TipUI").activeSelf);
            Assert.NotEqual("", Play.Text("TipUI/Tip"));

            Play.Do("wait 2");
            Assert.Equal("Domination", Application.loadedLevelName);
            Assert.Equal(2, Manager.MaxEnemyNum);
        }

        [Fact]
        public void WithoutActionPointsTheStageOffersTheActionPointShop()
        {
            // The setup empties the action points before the game starts, so the battle-start
            // press below meets the shortage.
            ToBattleMap(s => s.Data["player"]["user"]["ap"] = 0);
            Play.Do("send _SIUI_ OpenUI BattleTeam", "wait 0.5", "send _SIINFO_ CurrentStageIndex 1",
                "send UIBattleTeam OnClickBattleStart BtnBattle", "wait 0.5");

            Assert.Equal("lang_116", Play.Text("UINoticeWindow/Desc"));
            // No do_update_ap command reaches the server, so a refused start changes nothing on
            // the server side.
            Assert.DoesNotContain("do_update_ap", Play.Server.Commands);
            Play.Do("send UINoticeWindow OnClickYes BtnYes", "wait 0.5");
            // Answering yes to the notice opens UIShopList, and the check reads which tab button
            // carries the "large_buttons_on" sprite.
            Assert.Equal("large_buttons_on", Play.Get<UISprite>("UIShopList/BtnKnife").spriteName);
        }

        [Fact]
        public void TheGaugeGradesAnAttackAndTheEnemyAttacksOnItsTimer()
        {
            // The status bar showing "Lv. 30" for the first enemy slot confirms that the stage
            // edit reached the battle.
            StartStage(Stage(8, 30, "2.0"));
            // The HP baselines are taken only once the state is Started, waiting up to 10.
            Play.WaitFor(() => Manager.eGameState == DominationManager.EGameState.Started, 10);
            int myHp = Manager.HumanMe.HP, enemyHp = Manager.HumanEnemy.HP;
            Assert.Equal("Lv. 30", Play.Text("UIStatusBar/Slots/EnemySlot01Lv"));

            // The gauge runs 1.2 s from 0 to -128 degrees; half way is a perfect hit.
            Play.Do("wait 0.6", "send UIBattle OnClickAttack AttackBtn", "wait 2");

            // Worked numbers: 0.6 s of the 1.2 s sweep puts the gauge at -64 degrees, the
            // midpoint, and the test expects exactly one such hit counted in perfectNum.
            Assert.Equal(1, Manager.perfectNum);
            Assert.True(Manager.HumanEnemy.HP < enemyHp);
            Assert.NotNull(Play.Find("DamageNumber"));
            // With the enemy interval set to "2.0", the extra two seconds give the enemy time to
            // strike before the hero's HP is checked.
            Play.Do("wait 2");
            Assert.True(Manager.HumanMe.HP < myHp);
            // The foreground sprite of the hero's bar must now be narrower than 478.
            Assert.True(Play.Get<UISprite>("HPBarMe/Foreground").width < 478);

            // A hit of exactly the HP left empties the bar.
            Play.Get<UIHPBar>("HPBarEnemy").SetDamage(50, 100, 50);
            // The enemy's foreground object is deactivated rather than left at zero width.
            Assert.False(Play.Find("HPBarEnemy/Foreground").activeSelf);
        }

        [Fact]
        public void APotionHealsTheHeroAndAnArrowWoundsTheEnemyAndEachEmptiesItsSlot()
        {
            // The setup fills both accessory slots, puts item_id 3 into the first owned item and
            // sets the value of list_itemdata record 3 to 50. ItemSlot01 and ItemSlot02 then use
            // what the slots hold.
            StartStage(Stage(1, 1, "1.0", s =>
            {
                s.Data["player"]["user"]["accessory_slot_0"] = 1;
                s.Data["player"]["items"][0]["item_id"] = 3;
                s.Data["player"]["user"]["accessory_slot_1"] = 2;
                s.Data["lists"]["list_itemdata"][3]["value"] = 50;
            }));
            Play.WaitFor(() => Manager.eGameState == DominationManager.EGameState.Started, 10);
            // Waits until the hero has taken damage, because a heal at full HP could not show a
            // rise in HP.
            Play.WaitFor(() => Manager.HumanMe.HP < Manager.HumanMe.HPMax, 5);
            int hp = Manager.HumanMe.HP;

            Play.Do("send ItemSlot01 OnClickItem", "wait 0.5");

            Assert.True(Manager.HumanMe.HP > hp);
            // Using the item clears its slot in SIINFO's user info, which is checked right after
            // the use.
            Assert.Equal(0, SIINFO.Instance.UserInfo.accessory_slot_0);

            // An arrow of half an attack.
            int enemyHp = Manager.HumanEnemy.HP;
            // The 1.5 s wait gives the arrow time to land before the enemy's HP is compared.
            Play.Do("send ItemSlot02 OnClickItem", "wait 1.5");
            Assert.True(Manager.HumanEnemy.HP < enemyHp);
            Assert.Equal(0, SIINFO.Instance.UserInfo.accessory_slot_1);
        }

        [Fact]
        public void PauseStopsTimePlayResumesItAndAutoIsSaved()
        {
            // A long enemy interval of "3.5" keeps the enemy quiet during these quick UI checks.
            StartStage(Stage(1, 1, "3.5"));
            Play.Do("send UIBattle OnClickPause BtnPause");
            // Pausing sets Time.timeScale to 0 and shows BlackBG.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Play.Find("UIBattle/BlackBG").activeSelf);

            // Play sets the time scale back to 1. Auto is written to PlayerPrefs under "AUTO" as
            // 1, so it outlasts this battle.
            Play.Do("send UIBattle OnClickPlay BtnPlay", "send UIBattle OnClickAuto AutoBtn");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("AUTO"));
            Assert.Equal("Auto_Button_on", Play.Get<UISprite>("UIBattle/AutoBtn").spriteName);
        }

        [Fact]
        public void WhenAllHeroesFallTheNextFightsThenAReviveCostsTwoGemsAndTheClearReportsNoMoreHpThanTheTeamHas()
        {
            // No attacks are sent, so only the enemy acts, every "1.0". The test waits up to 300
            // for the notice that follows the fall.
            StartStage(Stage(1, 1, "1.0"));
            Play.WaitFor(() => Play.Find("UINoticeWindow") != null, 300);
            Assert.True(SIINFO.Instance.UserInfo.dead_slot_2);
            Assert.Equal("lang_107", Play.Text("UINoticeWindow/Desc"));

            Play.Do("send UINoticeWindow OnClickYes BtnYes", "wait 1");
            Assert.Contains("do_revive", Play.Server.Commands);
            // The do_revive command and a cash balance of 48 afterwards check the revive's charge.
            Assert.Equal(48, SIINFO.Instance.UserInfo.cash);

            Play.Do("send UIBattle OnClickAuto AutoBtn");
            // Auto fights the rest of the battle, and the test waits up to 300 for the clear to be
            // reported.
            Play.WaitFor(() => Play.Server.Commands.Contains("do_update_domination_clear"), 300);
            // The last do_update_domination_clear request is read, so its parameters are those of
            // the final clear.
            var clear = Play.Server.Requests.Last(r => r.Key == "do_update_domination_clear").Value;
            // The message prints both values, so a failure shows how far the remaining HP exceeds
            // the total.
            Assert.True(int.Parse(clear["remained_hero_hp"]) <= int.Parse(clear["total_hero_hp"]), clear["remained_hero_hp"] + " of " + clear["total_hero_hp"]);
        }

        /// <summary>Stage 1 against a weak enemy, the player's heroes at their top level.</summary>
        private static void EasyStage(GameServer s)
        {
            // A cur_exp of 1000000 puts each hero at whatever cap its cur_max_level allows. The
            // level lookup in the hero level test stops at that cap.
            Stage(1, 1, "3.5")(s);
            foreach (var hero in s.Data["player"]["heroes"].AsArray()) hero["cur_exp"] = 1000000;
        }

        /// <summary>Plays stage 1 on auto until the result's cards can be picked.</summary>
        private static void ClearStage()
        {
            // Fights with the team the seeded data holds, turning auto on only after the
            // four-second load. The wait checks activeInHierarchy, so ArrowList counts as shown
            // only once all its parents are active too.
            Play.Do("send _SIUI_ OpenUI BattleTeam", "wait 0.5", "send _SIINFO_ CurrentStageIndex 1",
                "send UIBattleTeam OnClickBattleStart BtnBattle", "wait 4", "send UIBattle OnClickAuto AutoBtn");
            Play.WaitFor(() => Play.Find("RewardUI/ArrowList").activeInHierarchy, 120);
        }

        [Fact]
        public void ClearingTheStageCountsTheRewardStampsTheGradeDealsACardAndGoesBackToTheMap()
        {
            // Accessory slot 0 holds item 4, which this test does not use in the first battle.
            ToBattleMap(s => { EasyStage(s); s.Data["player"]["user"]["accessory_slot_0"] = 4; });
            ClearStage();

            Assert.Contains("do_update_domination_clear", Play.Server.Commands);
            Assert.Equal("Score_Victory", Play.Get<UISprite>("RewardUI/Title").spriteName);
            // The reward screen shows the gold as the text "100", and the server's
            // last_clear_stage becomes 1 after the clear.
            Assert.Equal("100", Play.Text("RewardUI/Gold"));
            Assert.StartsWith("Score_Ani_", Play.Get<UISprite>("RewardUI/Stamp").spriteName);
            Assert.Equal(1, (int)Play.Server.Data["player"]["user"]["last_clear_stage"]);

            // The first card is clicked twice with three seconds between, after which the confirm
            // button must be active.
            Play.Do("send RewardUI OnClickCard01", "wait 3", "send RewardUI OnClickCard01", "wait 0.5");
            Assert.True(Play.Find("RewardUI/ConfirmButton").activeSelf);
            // Confirming needs a yes on the notice that follows before the game returns to
            // BattleMap.
            Play.Do("send RewardUI OnClickConfirm ConfirmButton", "wait 0.5", "send UINoticeWindow OnClickYes BtnYes", "wait 1");
            Assert.Equal("BattleMap", Application.loadedLevelName);

            // A second stage starts with the items the first left unused.
            Play.Do("send _SIUI_ OpenUI BattleTeam", "wait 0.5", "send UIBattleTeam OnClickBattleStart BtnBattle", "wait 4");
            // No CurrentStageIndex step is sent here, so the second battle uses the index left by
            // ClearStage.
            Play.WaitFor(() => Manager.eGameState == DominationManager.EGameState.Started, 10);
        }

        [Fact]
        public void GivingUpReportsTheFailureWithAnFStamp()
        {
            // A level 30 enemy attacking every "0.3" and zero cash bring about the failure, which
            // is awaited as do_update_domination_fail for up to 120.
            StartStage(Stage(8, 30, "0.3", s => s.Data["player"]["user"]["cash"] = 0));
            Play.WaitFor(() => Play.Server.Commands.Contains("do_update_domination_fail"), 120);
            // The stamp is polled for up to 30 more, since it may not read Score_Ani_F at once.
            Play.WaitFor(() => Play.Get<UISprite>("RewardUI/Stamp").spriteName == "Score_Ani_F", 30);

            Assert.Equal("Score_Defeat", Play.Get<UISprite>("RewardUI/Title").spriteName);
            Play.Do("send RewardUI OnClickConfirm ConfirmButton", "wait 1");
            Assert.Equal("BattleMap", Application.loadedLevelName);
        }

        [Fact]
        public void TheRankingListsMeAndMyFriends()
        {
            // Starts with EasyStage data, but enters through the login screen instead of
            // Play.EnterGame.
            Play.Start(setup: EasyStage);
            Facebook.LogIn("fb_42", "Tristan", "t@example.org", "fb_friend_1", "Lancelot", "fb_friend_2", "Percival");
            // LogOut sits in finally, so the Facebook login is undone even when a step throws.
            // Because the tests share static state, a later test would otherwise start logged in.
            try
            {
                Play.Do("send UILanguage OnClickLang BtnEN", "wait 0.5", "send UILogin OnClickLogin BtnLogin", "wait 3",
                    "send LoadingManager OnClickStart", "wait 1", "send _SILOADING_ LoadAsync BattleMap", "wait 1");
            }
            finally
            {
                Facebook.LogOut();
            }
            ClearStage();
            Play.Do("send RewardUI OnClickCard01", "wait 3", "send RewardUI OnClickCard01", "wait 0.5",
                "send RewardUI OnClickRanking RankingButton", "wait 0.5");

            Assert.Contains("show_ranking_list", Play.Server.Commands);
            // The names are sorted, so the check does not depend on ranking order. Two friends
            // plus the player give three entries, matching the count of IconRankingTemplate
            // objects.
            Assert.Equal(new[] { "Lancelot", "Percival", "Tristan" }, SIINFO.Instance.RankingInfo.Select(r => r.name).OrderBy(n => n));
            Assert.Equal(3, Play.Count<IconRankingTemplate>());
            Assert.True(Play.Find("UIRanking").activeSelf);
        }

        [Fact]
        public void ADamageUnderAThousandKeepsItsZeroDigits()
        {
            Play.Start();
            GameObject target = new GameObject("target");
            // The DamageNumber prefab is loaded from Resources and instantiated on its own, so no
            // battle is needed for this test.
            DamageNumber number = ((GameObject)Object.Instantiate(Resources.Load("UI/Prefab/DamageNumber"))).GetComponent<DamageNumber>();

            // Worked numbers: for 105 the hundreds, tens and ones sprites show 1, 0 and 5. The
            // tens sprite stays enabled though its digit is 0, because it lies inside the number,
            // while the thousands sprite is disabled.
            number.SetDamage(0, 105, Camera.main, Camera.main, target);

            Assert.Equal(new[] { "Blue_number_1", "Blue_number_0", "Blue_number_5" },
                new[] { number.sprite100, number.sprite10, number.sprite1 }.Select(d => d.spriteName));
            Assert.True(number.sprite10.enabled);
            Assert.False(number.sprite1000.enabled);
        }

        [Fact]
        public void EscapeLeavesTheBattleForTheMap()
        {
            StartStage(Stage(1, 1, "3.5"));

            // Escape brings up a notice, and answering yes leaves the battle for BattleMap.
            Play.Do("key Escape", "send UINoticeWindow OnClickYes BtnYes", "wait 1");

            Assert.Equal("BattleMap", Application.loadedLevelName);
        }
    }
}

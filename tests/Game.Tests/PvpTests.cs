/*
 * Tests the PvP map, a stage's ranking, the reward list, battle preparation, the entry fee and the
 * two match results. ToPvpMap starts a new server with an optional data change, enters the game
 * and loads the PvpMap scene. Match tests then move to the Domination scene and use WaitFor to run
 * up to 300 seconds of game time until the server records the result command. After that they
 * confirm the result window to return to PvpMap. Each outcome is set up by changing enemy team
 * 11's heroes and levels, and the player's hero experience, in the server data.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PvpTests
    {
        private static void ToPvpMap(Action<GameServer> setup = null)
        {
            Play.Start(setup: setup);
            Play.EnterGame();
            Play.Do("send _SILOADING_ LoadAsync PvpMap", "wait 1");
        }

        [Fact]
        public void ThePvpMapShowsEachStagesBuildingAndHolder()
        {
            // Marking the first stage as won is expected to show Guest as Stage1's holder. Stage2
            // keeps the holder from the server data and a level 02 house sprite.
            ToPvpMap(s => s.Data["pvp"]["stages"][0]["win"] = 1);

            // Loading PvpMap must switch the BGM to the PvP track, show the top menu and load the
            // three letters.
            Assert.StartsWith("music_pvp_music", BGMPlayer.Instance.GetComponent<AudioSource>().clip.name);
            Assert.NotNull(Play.Find("UITopMenu"));
            Assert.Equal(3, SIINFO.Instance.MailItemList.Count);
            Assert.Equal("PVP_House_Level_02", Play.Get<UISprite>("Stage2").spriteName);
            Assert.Equal("Guest", Play.Text("Stage1/Name"));
            Assert.Equal("Morgana", Play.Text("Stage2/Name"));
        }

        [Fact]
        public void AStageOpensItsRankingAndMyRecord()
        {
            ToPvpMap(s =>
            {
                // The player's score of 2000 sets the ranking share below, and the second stage's
                // score of 300 appears as Stage2's score.
                s.Data["pvp"]["my"]["battle_score"] = 2000;
                s.Data["pvp"]["stages"][1]["score"] = 300;
            });
            Play.Do("send Stage2 OnClick", "wait 0.5");

            // Clicking Stage2 selects stage index 2 with enemy 12 and fetches the player's PvP
            // info with show_pvp_my_info.
            Assert.Equal(2, SIINFO.Instance.CurrentPvpStageIndex);
            Assert.Equal(12, SIINFO.Instance.CurrentPvpEnemyID);
            Assert.Contains("show_pvp_my_info", Play.Server.Commands);
            Assert.Equal(3, Play.Count<UIPvpRankingTemplate>());
            // Two of the three ranked scores are above 2000: the player is in the top 75%.
            Assert.Equal("lang_085 75%", Play.Text("UIPvpRanking/MyRanking"));
            Assert.Equal("300 lang_086", Play.Text("UIPvpRanking/StageScore"));
        }

        [Fact]
        public void TheRewardListShowsThePvpRewards()
        {
            ToPvpMap();
            // The reward button is reached through a stage's ranking window and must list three
            // rewards.
            Play.Do("send Stage1 OnClick", "wait 0.5", "send UIPvpRanking OnClickReward RewardButton", "wait 0.5");

            Assert.True(Play.Find("UIPvpReward").activeSelf);
            Assert.Equal(3, Play.Count<UIPvpRewardItem>());
        }

        [Fact]
        public void PreparingShowsBothTeamsAndEquipsAnItem()
        {
            ToPvpMap();
            // Preparation must show the enemy's name and team grades. An item is equipped the same
            // way as in the inventory: select it, press Equip, then click a slot.
            Play.Do("send Stage1 OnClick", "wait 0.5", "send UIPvpRanking OnClickBattlePrepare BtnBattle", "wait 0.5");

            Assert.Equal("Mordred", Play.Text("UIPvpPrepare/EnemyName"));
            Assert.Equal(2, ((SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, SIINFO.Instance.PvpEnemyTeam.human_id_02)).grade);
            Play.Click<UIItemListIcon>(i => i.ItemInfoID == 2);
            Play.Do("send UIPvpPrepare OnClickEquip EquipButton", "wait 0.5");
            Play.Click<UIPvpItemEquipSlot>(s => s.SlotNum == 2);

            Assert.Equal(2, SIINFO.Instance.UserInfo.accessory_slot_2);
        }

        [Fact]
        public void AMatchCostsSevenHundredFiftyGoldAndIsRefusedBelowIt()
        {
            // With 700 gold the 750 fee is refused with lang_130, and no do_begin_pvp request goes
            // out.
            ToPvpMap(s => s.Data["player"]["user"]["gold"] = 700);
            Play.Do("send Stage1 OnClick", "wait 0.5", "send UIPvpRanking OnClickBattlePrepare BtnBattle", "wait 0.5",
                "send UIPvpPrepare OnClickBattleStart BtnBattle", "wait 0.5");
            Assert.Equal("lang_130", Play.Text("UINoticeWindow/Desc"));
            Assert.DoesNotContain("do_begin_pvp", Play.Server.Commands);

            Play.Server.Data["player"]["user"]["gold"] = 1000;
            // Gold is raised only on the server, and the pause and resume bring the new 1000 to
            // the client before the second start.
            Play.Do("send UINoticeWindow OnClickNo BtnNo", "wait 0.5", "pause", "resume", "wait 0.5",
                "send UIPvpPrepare OnClickBattleStart BtnBattle", "wait 3");

            // The match fee leaves 1000 - 750 = 250 gold. The match runs in the Domination scene
            // against enemy heroes 2, 3 and 4.
            Assert.Equal(250, SIINFO.Instance.UserInfo.gold);
            Assert.Equal("Domination", Application.loadedLevelName);
            Assert.True(SIINFO.Instance.IsPvp);
            Assert.Equal(new[] { 2, 3, 4 }, SIINFO.Instance.CurrentBattleEnemyList.Select(e => e.human_id));
        }

        [Fact]
        public void AWonMatchIsReportedForItsEnemyAndStageAndAWonUnificationIsAnnounced()
        {
            ToPvpMap(s =>
            {
                s.Data["pvp"]["stages"][1]["win"] = 1;
                s.Data["pvp"]["stages"][2]["win"] = 1;
                // Team 11 is cut to level 1 heroes, and every owned hero gets a large amount of
                // experience, so the player is expected to win.
                var team = s.Data["pvp"]["teams"]["11"];
                foreach (string n in new[] { "01", "02", "03" }) { team["human_id_" + n] = 1; team["human_level_" + n] = 1; }
                foreach (var hero in s.Data["player"]["heroes"].AsArray()) hero["cur_exp"] = 1000000;
            });
            // The Domination scene gets four seconds to start before the battle is switched to
            // auto.
            Play.Do("send Stage1 OnClick", "wait 0.5", "send UIPvpRanking OnClickBattlePrepare BtnBattle", "wait 0.5",
                "send UIPvpPrepare OnClickBattleStart BtnBattle", "wait 4", "send UIBattle OnClickAuto AutoBtn");
            Play.WaitFor(() => Play.Server.Commands.Contains("do_update_pvp_clear"), 300);

            // The clear report must name enemy 11 and stage 1, both sent as strings.
            var clear = Play.Server.Requests.Last(r => r.Key == "do_update_pvp_clear").Value;
            Assert.Equal("11", clear["enemy_user_id"]);
            Assert.Equal("1", clear["stage_num"]);
            Play.WaitFor(() => Play.Find("PvpResultUI/ConfirmButton").activeInHierarchy, 30);
            // The second and third stages are already won, so winning the first stage is expected
            // to set IsUnified.
            Assert.True(SIINFO.Instance.IsUnified);

            // Confirming the result returns to PvpMap, shows the unification window and clears the
            // flag.
            Play.Do("send PvpResultUI OnClickConfirm ConfirmButton", "wait 1.5");
            Assert.Equal("PvpMap", Application.loadedLevelName);
            Assert.True(Play.Find("UIUnification").activeSelf);
            Assert.False(SIINFO.Instance.IsUnified);
        }

        [Fact]
        public void ALostMatchIsReported()
        {
            ToPvpMap(s =>
            {
                var team = s.Data["pvp"]["teams"]["11"];
                // Team 11 gets human 8 at level 30 in every slot, so the match is expected to be
                // lost and reported with do_update_pvp_fail.
                foreach (string n in new[] { "01", "02", "03" }) { team["human_id_" + n] = 8; team["human_level_" + n] = 30; }
            });
            Play.Do("send Stage1 OnClick", "wait 0.5", "send UIPvpRanking OnClickBattlePrepare BtnBattle", "wait 0.5",
                "send UIPvpPrepare OnClickBattleStart BtnBattle", "wait 4");
            Play.WaitFor(() => Play.Server.Commands.Contains("do_update_pvp_fail"), 300);

            Play.WaitFor(() => Play.Find("PvpResultUI/ConfirmButton").activeInHierarchy, 30);
            Play.Do("send PvpResultUI OnClickConfirm ConfirmButton", "wait 1.5");
            Assert.Equal("PvpMap", Application.loadedLevelName);
        }
    }
}

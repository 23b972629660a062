/*
 * Exercises the team window: the hero list, the detail panel, team slots, selling, power-ups and
 * evolution. Each test starts the game with optional edits to server data and opens the Team UI.
 * It then clicks UIHumanListIcon entries by HumanInfoID and checks SIINFO, the server's commands
 * and data, and the UI texts.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HeroTests
    {
        private static void OpenTeam(System.Action<GameServer> setup = null)
        {
            Play.Start(setup: setup);
            Play.EnterGame();
            Play.Do("send _SIUI_ OpenUI Team", "wait 0.5");
        }

        /// <summary>
        /// Heroes are picked by their owned-hero id, not by hero data id. For example, info id 3
        /// shows hero data 5.
        /// </summary>
        private static void ClickHero(int infoId) { Play.Click<UIHumanListIcon>(i => i.HumanInfoID == infoId); }

        [Fact]
        public void TheTeamListsOwnedHeroesTeamFirstAndShowsAHerosDetails()
        {
            OpenTeam();

            // Sorted top to bottom, then left to right: scaling y by 1000 lets the row decide the
            // order before x does.
            UIHumanListIcon[] icons = Object.FindObjectsOfType(typeof(UIHumanListIcon)).Cast<UIHumanListIcon>()
                .OrderBy(i => -i.transform.localPosition.y * 1000 + i.transform.localPosition.x).ToArray();
            Assert.Equal(5, icons.Length);
            // The first three icons must be heroes 1, 2 and 3 in any order.
            Assert.Equal(new[] { 1, 2, 3 }, icons.Take(3).Select(i => i.HumanInfoID).OrderBy(x => x));

            ClickHero(3);
            SIDEFINE.HumanData elaine = (SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, 5);
            Assert.StartsWith(elaine.name, Play.Text("UITeam/Info/HumanName/Label"));
            // Exactly three of the six star sprites are enabled.
            Assert.Equal(3, Enumerable.Range(1, 6).Count(i => Play.Get<UISprite>("UITeam/Info/MainStar" + i).enabled));
            Assert.Equal("Lv. " + SIINFO.Instance.DictHumanInfo[3].cur_level + " / 30", Play.Text("UITeam/Info/LabelLevel"));

        }

        [Fact]
        public void AHeroPutInATeamSlotIsSavedOnTheServer()
        {
            OpenTeam();
            ClickHero(4);
            Play.Do("send UITeam OnClickEquip BtnEqip", "wait 0.5");
            // Slot2 is stored in team_slot_1, so the slot fields start at 0.
            Play.Click<UIHumanInfoTeamSlot>(s => s.eSlotNumber == UIHumanInfoTeamSlot.ESlotNumber.Slot2);

            Assert.Contains("do_set_team_slot", Play.Server.Commands);
            Assert.Equal(4, SIINFO.Instance.UserInfo.team_slot_1);
            Assert.Equal(4, (int)Play.Server.Data["player"]["user"]["team_slot_1"]);
        }

        [Fact]
        public void SellingAHeroPaysItsPriceAndTeamMembersAreRefused()
        {
            OpenTeam();
            // Hero 1 is in the team, so the sell request brings up a refusal notice, and saying
            // yes leaves the hero owned.
            ClickHero(1);
            Play.Do("send UITeam OnClickSell BtnSell", "wait 0.5");
            Assert.Equal("lang_128", Play.Text("UINoticeWindow/Desc"));
            Play.Do("send UINoticeWindow OnClickYes BtnYes", "wait 0.5");

            ClickHero(5);
            Play.Do("send UITeam OnClickSell BtnSell", "wait 0.5", "send UINoticeWindow OnClickYes BtnYes", "wait 0.5");

            // Worked numbers: the seeded 10000 gold plus hero 5's sale price of 200 gives 10200.
            // The icons go from five to four.
            Assert.Equal(10200, SIINFO.Instance.UserInfo.gold);
            Assert.False(SIINFO.Instance.DictHumanInfo.ContainsKey(5));
            Assert.Equal(4, Play.Count<UIHumanListIcon>());
        }

        [Theory]
        [InlineData(100, 1)]
        [InlineData(0, 0)]
        public void APowerUpSpendsGoldAndTheMaterialAndEitherSucceedsOrAddsExp(int chance, int success)
        {
            // Sets src_grade_1 of the third power-up chance record. The test expects 100 to
            // succeed and 0 to fail.
            OpenTeam(s => s.Data["lists"]["list_powerup_possibilitydata"][2]["src_grade_1"] = chance);
            ClickHero(3);
            Play.Do("send UITeam OnClickPowerup BtnPowerup", "wait 0.5");
            // The filter picks the copy of hero 4's icon under ClipPanelOwned inside
            // UIReinforcement, not its icon in the team list.
            Play.Click<UIHumanListIcon>(i => i.HumanInfoID == 4 && i.transform.parent.name == "ClipPanelOwned" && i.GetComponentInParent<UIReinforcement>() != null);
            string shownCost = Play.Text("UIReinforcement/LabelValue");
            Play.Do("send UIReinforcement OnClickAction BtnAction", "wait 3");

            Assert.Contains("do_human_powerup", Play.Server.Commands);
            // The cost is shown with a thousands separator as "2,700", and the same amount leaves
            // the gold.
            Assert.Equal("2,700", shownCost);
            Assert.Equal(10000 - 2700, SIINFO.Instance.UserInfo.gold);
            Assert.False(SIINFO.Instance.DictHumanInfo.ContainsKey(4));
            Assert.Equal(1 + success, SIINFO.Instance.DictHumanInfo[3].cur_powerup);
            Assert.Equal(success == 1 ? "lang_036" : "lang_033", Play.Text("UIReinforcement/ReinforcementResult"));
            // On failure the hero's exp is expected to rise to 620 instead.
            if (success == 0) Assert.Equal(600 + 20, SIINFO.Instance.DictHumanInfo[3].cur_exp);
            Assert.True(Play.Find("UIReinforcement/BtnContinue").activeSelf);
        }

        [Fact]
        public void EvolvingAMaxedHeroReplacesItWithAHeroOfTheNextGrade()
        {
            // Turns owned heroes 4 and 5 into maxed copies of hero data 2, so either can be the
            // evolution's material.
            OpenTeam(s =>
            {
                foreach (int id in new[] { 4, 5 })
                {
                    JsonNodeSet(s, id, 2);
                }
            });
            ClickHero(4);
            Play.Do("send UITeam OnClickEvolve BtnEvolve", "wait 0.5");
            Play.Click<UIHumanListIcon>(i => i.HumanInfoID == 5 && i.GetComponentInParent<UIReinforcement>() != null);
            Play.Do("send UIReinforcement OnClickAction BtnAction", "wait 3");

            Assert.Contains("do_human_evolve", Play.Server.Commands);
            Assert.False(SIINFO.Instance.DictHumanInfo.ContainsKey(4));
            Assert.False(SIINFO.Instance.DictHumanInfo.ContainsKey(5));
            // The evolved hero is read as the last entry left in DictHumanInfo.
            SIDEFINE.HumanInfo evolved = SIINFO.Instance.DictHumanInfo.Values.Last();
            Assert.Equal(2, ((SIDEFINE.HumanData)SIINFO.Instance.GetData(SIINFO.EDataType.HumanData, evolved.human_id)).grade);
            // Evolving costs 1000 gold from the seeded 10000.
            Assert.Equal(10000 - 1000, SIINFO.Instance.UserInfo.gold);
            Assert.True(Play.Find("UIReinforcement/BtnContinue").activeSelf);
        }

        [Fact]
        public void APowerUpWithTooLittleGoldOffersTheGoldShopAndAnotherMaterialCanBePicked()
        {
            // 100 gold is less than the 2,700 cost shown in the power-up test, so the action is
            // refused.
            OpenTeam(s => s.Data["player"]["user"]["gold"] = 100);
            ClickHero(3);
            Play.Do("send UITeam OnClickPowerup BtnPowerup", "wait 0.5");
            Play.Click<UIHumanListIcon>(i => i.HumanInfoID == 4 && i.GetComponentInParent<UIReinforcement>() != null);
            Play.Do("send UIReinforcement OnClickAction BtnAction", "wait 0.5");
            Assert.Equal("lang_114", Play.Text("UINoticeWindow/Desc"));
            // Answering no keeps UIReinforcement open, so another material can be picked and
            // BtnAction turns active again. No power-up command reaches the server.
            Play.Do("send UINoticeWindow OnClickNo BtnNo", "wait 0.5");

            Play.Click<UIHumanListIcon>(i => i.HumanInfoID == 5 && i.GetComponentInParent<UIReinforcement>() != null);
            Assert.True(Play.Find("UIReinforcement/BtnAction").activeSelf);
            Assert.DoesNotContain("do_human_powerup", Play.Server.Commands);
        }

        /// <summary>Makes a hero of the player a maxed one of the given hero data: top level and power-up.</summary>
        private static void JsonNodeSet(GameServer s, int infoId, int humanId)
        {
            // First finds the owned hero by id and throws if none matches. It then sets the hero
            // data id, exp, a cap of 30 and the power-up count, which is read from that hero
            // data's max_powerup.
            var hero = s.Data["player"]["heroes"].AsArray().First(h => (int)h["id"] == infoId);
            hero["human_id"] = humanId;
            hero["cur_exp"] = 1000000;
            hero["cur_max_level"] = 30;
            hero["cur_powerup"] = (int)s.Data["lists"]["list_humandata"].AsArray().First(h => (int)h["id"] == humanId)["max_powerup"];
        }
    }
}

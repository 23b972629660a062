/*
 * Drives the item inventory and the hero book through the running game and checks each result on
 * both sides. Each test starts a new server, whose JSON data the setup callback may change before
 * it starts listening, and logs in as a guest. It then sends UI messages by object and method
 * name, lets game time pass, and reads labels, sprites and components from the live scene.
 * Assertions compare the client's SIINFO state with the server's data or command log, so a step
 * that updates only one side fails.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemTests
    {
        /// <summary>
        /// The setup callback edits the server's data before the server starts, so the login
        /// already sees the change. The half-second wait gives the inventory time to open before
        /// the caller looks for its icons.
        /// </summary>
        private static void OpenInventory(System.Action<GameServer> setup = null)
        {
            Play.Start(setup: setup);
            Play.EnterGame();
            Play.Do("send _SIUI_ OpenUI ItemInventory", "wait 0.5");
        }

        private static UIItemListIcon[] IconsInGridOrder()
        {
            // The sort key puts rows top to bottom and then icons left to right within a row. For
            // example, an icon at (100, 0) gets key 100, and one a row lower at (0, -120) gets
            // 120000. This holds while an icon's x offset stays below 1000 times the gap between
            // rows.
            return Object.FindObjectsOfType(typeof(UIItemListIcon)).Cast<UIItemListIcon>()
                .OrderBy(i => -i.transform.localPosition.y * 1000 + i.transform.localPosition.x).ToArray();
        }

        [Fact]
        public void TheInventoryListsItemsSortsThemAndShowsAnItemsDetails()
        {
            // The second item in the server's list becomes item data 6, the rank 3 arrow that the
            // test later clicks.
            OpenInventory(s => s.Data["player"]["items"][1]["item_id"] = 6);

            Play.Do("send UIItemInventory OnClickSortRight");
            // Each sort is checked by reading the grid in order: ranks 1, 1, 1, 3 after the right
            // sort, and types 0 to 3 after the left sort.
            Assert.Equal(new[] { 1, 1, 1, 3 }, IconsInGridOrder().Select(i => i.ItemData.rank));
            Play.Do("send UIItemInventory OnClickSortLeft");
            Assert.Equal(new[] { 0, 1, 2, 3 }, IconsInGridOrder().Select(i => i.ItemData.type));

            Play.Click<UIItemListIcon>(i => i.ItemDataID == 6);
            Assert.Equal("Arrow T3", Play.Text("UIItemInventory/ItemName/Label"));
            Assert.Equal("Arrow of rank 3", Play.Text("UIItemInventory/Desc"));
            // Stars 1 to 5 are separate sprites, and the test counts the enabled ones. A rank 3
            // item must light exactly three.
            Assert.Equal(3, Enumerable.Range(1, 5).Count(k => Play.Get<UISprite>("UIItemInventory/MainStar" + k).enabled));
        }

        [Fact]
        public void AnItemIsEquippedInASlotAndUnequipped()
        {
            OpenInventory();
            // The owned item with ItemInfoID 2 is selected, Equip is pressed, and clicking slot 1
            // places the item there.
            Play.Click<UIItemListIcon>(i => i.ItemInfoID == 2);
            Play.Do("send UIItemInventory OnClickEquip BtnEqip", "wait 0.5");
            Play.Click<UIItemInfoEquipSlot>(s => s.SlotNum == 1);

            // The equip is checked in three places: the client's user info, the server's stored
            // user record and the slot component's ItemInfoID.
            Assert.Equal(2, SIINFO.Instance.UserInfo.accessory_slot_1);
            Assert.Equal(2, (int)Play.Server.Data["player"]["user"]["accessory_slot_1"]);
            Assert.Equal(2, Object.FindObjectsOfType(typeof(UIItemInfoEquipSlot)).Cast<UIItemInfoEquipSlot>().First(s => s.SlotNum == 1).ItemInfoID);

            // Clicking the filled slot again selects it before the unequip message.
            Play.Click<UIItemInfoEquipSlot>(s => s.SlotNum == 1);
            Play.Do("send UIItemInventory OnClickUnEquip BtnUneqip", "wait 0.5");

            // The unequip must reach the server as do_unset_accessory_slot and must reset the
            // client's slot to 0.
            Assert.Contains("do_unset_accessory_slot", Play.Server.Commands);
            Assert.Equal(0, SIINFO.Instance.UserInfo.accessory_slot_1);
        }

        [Fact]
        public void SellingRefusesWithoutASelectionAndForAnEquippedItem()
        {
            // With item 1 equipped in slot 0, the second sell attempt meets the equipped-item
            // refusal. The first attempt, with nothing selected, must show lang_117. Its notice is
            // closed with Yes before the next click.
            OpenInventory(s => s.Data["player"]["user"]["accessory_slot_0"] = 1);
            Play.Do("send UIItemInventory OnClickSell BtnSell", "wait 0.5");
            Assert.Equal("lang_117", Play.Text("UINoticeWindow/Desc"));
            Play.Do("send UINoticeWindow OnClickYes BtnYes", "wait 0.5");

            Play.Click<UIItemListIcon>(i => i.ItemInfoID == 1);
            Play.Do("send UIItemInventory OnClickSell BtnSell", "wait 0.5");
            Assert.Equal("lang_118", Play.Text("UINoticeWindow/Desc"));
        }

        [Fact]
        public void TheHeroBookShowsTheGradesHeroesWithTheOwnedOnesBright()
        {
            // Rewriting the fifth owned hero to human 1 changes which grade 2 heroes are owned.
            // The test expects hero 3 to stay owned and hero 4 not, which gives the count 1 / 2.
            Play.Start(setup: s => s.Data["player"]["heroes"][4]["human_id"] = 1);
            Play.EnterGame();
            Play.Do("send _SIUI_ OpenUI HeroBook", "wait 0.5", "send UIHeroBook OnClickGrade BtnGrade02", "wait 0.5");

            UIHeroBookIcon[] icons = Object.FindObjectsOfType(typeof(UIHeroBookIcon)).Cast<UIHeroBookIcon>().ToArray();
            Assert.Equal(new[] { 3, 4 }, icons.Select(i => i.HumanDataID).OrderBy(x => x));
            // The m_disabled sprite is the dimming overlay: it is off on the owned hero and on for
            // the hero not owned.
            Assert.False(icons.First(i => i.HumanDataID == 3).m_disabled.enabled);
            Assert.True(icons.First(i => i.HumanDataID == 4).m_disabled.enabled);
            Assert.Equal("lang_049 : 1 / 2", Play.Text("UIHeroBook/OwnedHeroNum"));

            Play.Click<UIHeroBookIcon>(i => i.HumanDataID == 4);
            Assert.Equal("Dagonet", Play.Text("UIHeroBook/Info/HumanName/Label"));
            Assert.Equal("140", Play.Text("UIHeroBook/Info/AttackPower/Label"));

            // A hero picked while the last one's model still loads (a bundle load here takes a frame)
            // leaves one model.
            icons.First(i => i.HumanDataID == 3).gameObject.SendMessage("OnClick");
            // Both clicks go out with no wait between them, so the second pick arrives while the
            // first model is still loading.
            icons.First(i => i.HumanDataID == 4).gameObject.SendMessage("OnClick");
            Play.Do("wait 1");
            // Only Animators whose direct parent is PivotPosition count, so animators nested
            // deeper inside one model are left out.
            Assert.Single(Play.Find("UIHeroBook/PivotPosition").GetComponentsInChildren<Animator>().Where(a => a.transform.parent.name == "PivotPosition"));
        }
    }
}

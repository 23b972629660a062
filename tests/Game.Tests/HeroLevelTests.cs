/*
 * Checks how HumanInfo turns cumulative experience into a level without starting the game. It
 * builds the SIINFO object by hand and loads the three-row exp table and the single grade 2 hero
 * above. It then reads cur_level for chosen exp values and level caps.
 */
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HeroLevelTests
    {
        // Cumulative exp that finishes a level, by grade: grade 2 leaves level 1 at 100, level 2 at 250.
        private const string ExpTable = "{\"num\":3," +
            "\"0\":{\"level\":1,\"max_exp_1\":50,\"max_exp_2\":100,\"max_exp_3\":0,\"max_exp_4\":0,\"max_exp_5\":0,\"max_exp_6\":0}," +
            "\"1\":{\"level\":2,\"max_exp_1\":120,\"max_exp_2\":250,\"max_exp_3\":0,\"max_exp_4\":0,\"max_exp_5\":0,\"max_exp_6\":0}," +
            "\"2\":{\"level\":3,\"max_exp_1\":200,\"max_exp_2\":450,\"max_exp_3\":0,\"max_exp_4\":0,\"max_exp_5\":0,\"max_exp_6\":0}}";

        private const string Heroes = "{\"num\":1,\"0\":{\"id\":7,\"name\":\"lang\",\"asset_name\":\"h7\",\"grade\":2,\"health\":100," +
            "\"attack\":10,\"defense\":5,\"attack_type1\":100,\"attack_type2\":100,\"attack_type3\":100,\"attack_power1\":100," +
            "\"attack_power2\":120,\"attack_power3\":150,\"horse_id\":1,\"human_type\":0,\"skill_id\":0,\"max_powerup\":5,\"is_boss\":0,\"price\":100}}";

        /// <summary>
        /// The record names hero data 7, the grade 2 hero, so the max_exp_2 column of the table
        /// applies.
        /// </summary>
        private static int LevelOf(int exp, int maxLevel)
        {
            SIDEFINE.HumanInfo info = new SIDEFINE.HumanInfo();
            info.SetData(JsonMapper.ToObject("{\"id\":1,\"user_id\":1,\"human_id\":7,\"cur_exp\":" + exp +
                ",\"domain_keeper\":0,\"cur_powerup\":0,\"cur_max_level\":" + maxLevel + "}"));
            return info.cur_level;
        }

        [Fact]
        public void HeroLevelComesFromCumulativeExpOfItsGradeUpToTheCap()
        {
            World.Reset();
            // A fresh temporary folder keeps PlayerPrefs values saved by other tests out of this
            // one.
            PlayerPrefs.Folder = Directory.CreateTempSubdirectory().FullName;
            PlayerPrefs.Reload();
            GameObject go = new GameObject("_SIINFO_");
            go.AddComponent<SIINFO>();
            go.AddComponent<SIUTIL>();
            SIINFO.Instance.SetData(SIINFO.EDataType.HumanExpData, JsonMapper.ToObject(ExpTable));
            SIINFO.Instance.SetData(SIINFO.EDataType.HumanData, JsonMapper.ToObject(Heroes));

            // Worked numbers: 99 is below 100, which gives level 1. 100 completes level 1, giving
            // 2. 250 completes level 2, giving 3. With a cap of 2, 250 stays at 2.
            Assert.Equal(1, LevelOf(99, 10));
            Assert.Equal(2, LevelOf(100, 10));
            Assert.Equal(3, LevelOf(250, 10));
            Assert.Equal(2, LevelOf(250, 2));
        }
    }
}

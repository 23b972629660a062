/*
 * Checks single components by reading their state before and after timed waits, mostly in the
 * Components and CameraPathExample scenes, and checks weather inside a real battle. Each test
 * starts fresh through Play.Start. Rate checks compare the change over a known wait against a
 * range, so each range is speed times elapsed time plus a small margin.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ComponentTests
    {
        [Fact]
        public void UVScrollMovesTheMeshUVsEachFrame()
        {
            Play.Start("Components");
            Vector2 before = Play.Get<MeshFilter>("Water").mesh.uv[1];

            Play.Do("wait 1");

            Vector2 after = Play.Get<MeshFilter>("Water").mesh.uv[1];
            // Worked numbers: over one second, uv[1] should move by about 0.1 in x and 0.05 in y,
            // each within ±0.01.
            Assert.InRange(after.x - before.x, 0.09f, 0.11f);
            Assert.InRange(after.y - before.y, 0.04f, 0.06f);
        }

        [Fact]
        public void TextureUVScrollMovesTheUVRectAndWraps()
        {
            Play.Start("Components");
            UITexture river = Play.Get<UITexture>("River");
            float before = river.uvRect.x;
            Play.Do("wait 1");
            // About -0.2 per second: one second of waiting moves x by -0.19 to -0.21.
            Assert.InRange(river.uvRect.x - before, -0.21f, -0.19f);

            // Past -0.5 (the amount) it starts again from 0.
            Play.Do("wait 0.6");
            Assert.InRange(river.uvRect.x, -0.15f, 0f);
        }

        [Fact]
        public void DominationWatersLaysOutElevenByElevenBlocks()
        {
            Play.Start("Components");
            DominationWaters waters = Play.Get<DominationWaters>("Waters");

            // 11 × 11 gives 121 blocks. Each must carry a WaterHexBlock, and all 121 local
            // positions are distinct, so no two blocks overlap.
            Assert.Equal(121, waters.listBlocks.Count);
            Assert.All(waters.listBlocks, b => Assert.NotNull(b.GetComponent<WaterHexBlock>()));
            Assert.Equal(121, waters.listBlocks.Select(b => b.transform.localPosition).Distinct().Count());
        }

        [Fact]
        public void RainFlashesTheThunderLightAndPlaysThunder()
        {
            Play.Start();
            Play.EnterGame();
            Play.Do("send _SILOADING_ LoadAsync BattleMap", "wait 1", "send _SIUI_ OpenUI BattleTeam", "wait 0.5",
                "send _SIINFO_ CurrentStageIndex 2", "send UIBattleTeam OnClickBattleStart BtnBattle", "wait 3");
            Assert.NotNull(Play.Find("Weather/Rain(Clone)").GetComponent<WeatherRain>());
            Light light = Play.Get<Light>("Thunder Directional light");

            bool flashed = false;
            // Polls in 0.0333 s steps for at most 25 * 30 = 750 steps, about 25 s, and stops at
            // the first step where the light is on at intensity 1.5 or more.
            for (int i = 0; i < 25 * 30 && !flashed; i++)
            {
                Play.Do("wait 0.0333");
                flashed = light.enabled && light.intensity >= 1.5f;
            }

            Assert.True(flashed);
            // The extra 20 s gives the thunder clip time to play. Played is searched across every
            // AudioSource in the scene.
            Play.Do("wait 20");
            Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().SelectMany(a => a.Played),
                c => c.name.StartsWith("sound_weatherthunder"));
        }

        [Fact]
        public void Timed1DestroysItsObjectAfterDestroyTime()
        {
            Play.Start("Components");
            // Smoke still exists at 0.9 s and is gone by 2.1 s, bracketing its destroy time.
            Play.Do("wait 0.9");
            Assert.NotNull(Play.Find("Smoke"));

            Play.Do("wait 1.2");
            Assert.Null(Play.Find("Smoke"));
        }

        [Fact]
        public void TheCameraPathButtonsPlayPauseSeekSwitchAndReverse()
        {
            Play.Start("CameraPathExample");
            CameraPathBezierAnimator a = Play.Get<CameraPathBezierAnimator>("PathA"), b = Play.Get<CameraPathBezierAnimator>("PathB");

            Play.Do("gui START", "wait 1");
            Assert.True(a.isPlaying);
            Assert.True(a.Percentage > 0f);
            Play.Do("gui PAUSE");
            Assert.False(a.isPlaying);
            Play.Do("gui PLAY FROM HALFWAY");
            // The halfway start puts Percentage between 0.5 and 0.51, allowing for a little
            // progress after the seek.
            Assert.InRange(a.Percentage, 0.5f, 0.51f);
            Play.Do("gui STOP");
            Assert.Equal(0f, a.Percentage);
            Play.Do("gui SWITCH");
            Assert.True(b.isPlaying);
            Assert.False(a.isPlaying);
            Play.Do("gui REVERSE");
            Assert.True(b.isReversed);
        }

        [Fact]
        public void TheNameFollowsTheUserAndTheNoticeTweenReplays()
        {
            Play.Start("Components");
            // The username is set directly on SIINFO, and 0.1 s later the label must show it.
            SIINFO.Instance.UserInfo.username = "Tristan";
            Play.Do("wait 0.1");
            Assert.Equal("Tristan", Play.Text("UserName/Label"));

            TweenPosition tween = Play.Get<TweenPosition>("InActiveNotice/Notice");
            // Waits up to 60 steps of 0.0333 s for the tween to switch itself off, then expects it
            // to be enabled again 0.6 s later with y below 50.
            for (int i = 0; i < 60 && tween.enabled; i++) Play.Do("wait 0.0333");
            Assert.False(tween.enabled);
            Play.Do("wait 0.6");
            Assert.True(tween.enabled);
            Assert.True(tween.transform.localPosition.y < 50f);
        }
    }
}

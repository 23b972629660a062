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

            foreach (string name in new[] { "_SIGO_", "_SINET_", "_SINETCMD_", "_SIABM_", "_SIUI_", "_SIUTIL_", "_SILOADING_", "_SIDEFINE_", "_SIINFO_", "_SISOUND_", "_SIATLAS_", "_SILANGUAGE_" })
                Assert.NotNull(GameObject.Find(name));
            Assert.Same(SI.Instance, GameObject.Find("_SIGO_").GetComponent<SI>());
            Assert.Equal("Login", Application.loadedLevelName);
            Assert.NotNull(UILogin.Instance());
        }
    }
}

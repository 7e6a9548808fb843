using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SplashTests : GameTest
    {
        [Fact]
        public void TapFadesAndLoadsSpace()
        {
            Engine.LoadScene("Splash");
            Run("frames 5");
            Assert.Equal("Splash", Engine.ActiveScene);

            Run("down", "frames 1", "up");
            Assert.True(Find<Animator>("Splash").GetBool("Fading"));
            Run("frames 1");
            Assert.Equal("Space", Engine.ActiveScene);
            Assert.NotNull(GameObject.Find("Player"));
        }
    }
}

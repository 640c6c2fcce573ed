/*
 * Loads each scene named in the inline data, lets it run three seconds, and passes only if the
 * scene-load line is printed and the output holds neither an exception nor an error line.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: the example opens every scene that the code loads (a new game is MainMenuTests' first).</summary>
    public class StartTests : GameTest
    {
        [Theory]
        [InlineData("SceneMainMenu")]
        [InlineData("SceneMap")]
        [InlineData("SceneLoading")]
        [InlineData("SceneLoadingLevel")]
        [InlineData("SceneLevel1a")]
        [InlineData("SceneLevel1b")]
        [InlineData("SceneLevel1c")]
        [InlineData("SceneLevel1d")]
        [InlineData("SceneLevel2a")]
        [InlineData("SceneLevel2b")]
        [InlineData("SceneLevel2c")]
        [InlineData("SceneLevel2d")]
        [InlineData("SceneLevel2e")]
        [InlineData("SceneLevel2f")]
        [InlineData("SceneLevel2f2")]
        [InlineData("SceneEnding")]
        [InlineData("SceneLift")]
        [InlineData("ScenePreLevel")]
        public void EverySceneOpensAndRuns(string scene)
        {
            // Each scene runs as a separate case, so one failing scene does not hide the others.
            string printed = Run("load " + scene + "\nwait 3");
            Assert.Contains("[scene] " + scene, printed);
            Assert.DoesNotContain("Exception", printed);
            Assert.DoesNotContain("error:", printed);
        }
    }
}

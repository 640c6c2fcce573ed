/*
 * Checks the main menu and options screen by driving input through Run and reading the
 * SceneMainMenu component, found anew on each access. Down is a command fragment that pushes the
 * vertical axis down and releases it, moving the selection one entry. ReopenWithSave writes a save
 * file, either the game's own or an arbitrary serialized string, then reloads the menu so it
 * starts from that file. Tests assert which popup is shown, whether the selector takes input, the
 * active scene, and whether progress was reset or restored.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 1–4: the main menu (new game, continue, exit) and the options screen.</summary>
    public class MainMenuTests : GameTest
    {
        /// <summary>
        /// Ends by releasing the axis and waiting, so the fragment can be concatenated with further
        /// commands as one step.
        /// </summary>
        const string Down = "axis Vertical -1\nwait 0.1\naxis Vertical 0\nwait 0.1\n";

        static SceneMainMenu Menu
        {
            get { return Object.FindObjectOfType<SceneMainMenu>(); }
        }

        static string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        /// <summary>Writes the save (or, given text, a save holding that text) and reopens the menu.</summary>
        void ReopenWithSave(string text = null)
        {
            // A null text saves the current Data, so progress set before the call is what the menu
            // finds.
            if (text == null)
            {
                Data.SaveData();
            }
            else
            {
                // Otherwise the given text is serialized with BinaryFormatter into the save's path
                // under dataPath, replacing any file there.
                using (FileStream stream = File.Create(Path.Combine(dataPath, Data.fileName)))
                {
#pragma warning disable SYSLIB0011
                    new BinaryFormatter().Serialize(stream, text);
#pragma warning restore SYSLIB0011
                }
            }
            // The menu is reloaded after writing, since whether Continue shows and which entry
            // comes first depend on the save present when it loads.
            Run("load SceneMainMenu\nwait 0.5");
        }

        [Fact]
        public void NewGameWithoutSaveShowsInfoThenResetsProgressAndOpensMap()
        {
            // Progress is set away from its defaults before New Game so the reset can be observed
            // afterwards.
            Globals.numDeath = 4;
            Globals.gameTimer = 30;
            Data.mementos[0].isUnlocked = true;
            Run("wait 0.5");
            // Continue is gone: New Game is the first entry.
            Assert.False(Menu.menuSelector.transform.Find("Continue").gameObject.activeSelf);
            Assert.Equal("NewGame", Menu.menuSelector.menus[0].name);

            Assert.Contains("popupInfo/text: A new story begins", Run("press Jump\nshow"));
            // Jump is ignored while the popup fades in.
            Run("press Jump");
            Assert.Equal("SceneMainMenu", Scene);

            // After 0.4 seconds the popup accepts Jump and the map opens; the timer is checked
            // below 1 rather than equal to 0 because time passes during the waits.
            Assert.Contains("[scene] SceneMap", Run("wait 0.4\npress Jump\nwait 0.2"));
            Assert.Equal(0, Globals.numDeath);
            Assert.True(Globals.gameTimer < 1);
            Assert.False(Data.mementos[0].isUnlocked);
        }

        [Fact]
        public void NewGameWithSaveAsksBeforeResetting()
        {
            Data.mementos[0].isUnlocked = true;
            ReopenWithSave();
            Assert.Equal("Continue", Menu.menuSelector.menus[0].name);

            // With a save, Continue is first, so one Down reaches New Game, and Jump opens the
            // reset confirmation instead of starting.
            Run(Down + "press Jump\nwait 0.4");
            Assert.True(Menu.popupInfoReset.activeSelf);
            // Exit cancels the reset popup and does not also ask to quit.
            Run("press Exit\nwait 0.4");
            Assert.False(Menu.popupInfoReset.activeSelf);
            Assert.False(Menu.popupConfirmExit.activeSelf);
            Assert.True(Data.mementos[0].isUnlocked);

            // Jump reopens the reset popup and a second Jump confirms it, which resets progress
            // and opens the map.
            Assert.Contains("[scene] SceneMap", Run("press Jump\nwait 0.4\npress Jump\nwait 0.2"));
            Assert.False(Data.mementos[0].isUnlocked);
            // output holds everything printed during the test, so this catches an exception logged
            // at any step, not just the last.
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void ContinueLoadsTheSaveIntoTheDataAndOpensMap()
        {
            Data.mementos[0].isUnlocked = true;
            Data.numTotalDeaths = 9;
            // Data is reset after the file is written, so the restored values can only come from
            // the file.
            ReopenWithSave();
            Data.ResetData();

            Assert.Contains("[scene] SceneMap", Run("press Jump\nwait 0.2"));
            Assert.True(Data.mementos[0].isUnlocked);
            Assert.Equal(9, Data.numTotalDeaths);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void UnreadableSaveShowsTheDataErrorUntilJump()
        {
            // A string that is not a save makes Continue fail; the error popup shows, the scene
            // stays and the selector is disabled.
            ReopenWithSave("not json");
            Run("press Jump\nwait 0.4");
            Assert.Equal("SceneMainMenu", Scene);
            Assert.True(Menu.popupInfoDataError.activeSelf);
            Assert.False(Menu.menuSelector.isEnabled);

            // Only Jump closes it; Exit neither closes it nor asks to quit.
            Run("press Exit\nwait 0.2");
            Assert.True(Menu.popupInfoDataError.activeSelf);
            Assert.False(Menu.popupConfirmExit.activeSelf);
            Run("press Jump\nwait 0.2");
            Assert.False(Menu.popupInfoDataError.activeSelf);
            Assert.True(Menu.menuSelector.isEnabled);
            Assert.Equal("SceneMainMenu", Scene);
        }

        [Fact]
        public void ExitAsksToConfirmThenQuits()
        {
            Run("wait 0.5\npress Exit\nwait 0.4");
            Assert.True(Menu.popupConfirmExit.activeSelf);
            // The menu takes no input under the popup.
            Run(Down);
            // Index 0 after Down shows the selector ignored it while the popup was up.
            Assert.Equal(0, Menu.menuSelector.currentMenuIndex);
            Run("press Exit\nwait 0.4");
            Assert.False(Menu.popupConfirmExit.activeSelf);
            Assert.False(host.hasQuit);

            // The menu's Exit entry (up from the first wraps to it) quits at once.
            Assert.Contains("[quit]", Run("axis Vertical 1\nwait 0.1\naxis Vertical 0\nwait 0.1\npress Jump"));
            Assert.False(Menu.popupConfirmExit.activeSelf);
            host.hasQuit = false;
            Assert.Contains("[quit]", Run("press Exit\nwait 0.4\npress Jump"));
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void OptionsChangeTabsAndToggleOnlyTheFieldUnderTheArrow()
        {
            // With no save, one Down reaches the options entry, and opening it disables the menu
            // selector.
            Run("wait 0.5\n" + Down + "press Jump\nwait 0.2");
            ScreenOptions options = Menu.screenOptions;
            Assert.True(options.isShown);
            Assert.False(Menu.menuSelector.isEnabled);
            Assert.Equal("Settings", options.tabSelectedText.text);

            // The first Jump toggles fullscreen off while VSync stays 1; Down then selects VSync
            // and its toggle sets vSyncCount to 0 without touching fullscreen.
            Run("press Jump");
            Assert.False(Screen.fullScreen);
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Contains("fieldFullscreen/disabled: Fullscreen off", Run("show"));
            Assert.Contains("fieldVSync/disabled: VSync off", Run(Down + "press Jump\nshow"));
            Assert.False(Screen.fullScreen);
            Assert.Equal(0, QualitySettings.vSyncCount);

            // The tabs wrap both ways; the marker moves under the tab.
            Run("press LB");
            Assert.Equal("Controls", options.tabSelectedText.text);
            // The marker's x is compared with the tab of panels[1], the Controls panel.
            Assert.Equal(options.panels[1].tab.transform.localPosition.x, options.tabSelected.transform.localPosition.x);
            Run("press RB");
            Assert.Equal("Settings", options.tabSelectedText.text);
            // Select shows the controls panel's keyboard diagram, and left and right on the
            // horizontal axis swap it with the gamepad one and back.
            Assert.Contains("panelControls/keyboard: keyboard diagram", Run("press Select\nshow"));
            Assert.Contains("panelControls/gamepad: gamepad diagram", Run("axis Horizontal -1\nwait 0.1\naxis Horizontal 0\nwait 0.1\nshow"));
            Assert.Contains("panelControls/keyboard: keyboard diagram", Run("axis Horizontal 1\nwait 0.1\naxis Horizontal 0\nwait 0.1\nshow"));

            // Exit closes options without raising the exit popup, and the selector is live again:
            // Down moves from the options entry at 1 to 2.
            Run("press Exit\nwait 0.1");
            Assert.False(options.isShown);
            Assert.False(Menu.popupConfirmExit.activeSelf);
            Run(Down);
            Assert.Equal(2, Menu.menuSelector.currentMenuIndex);
            Assert.DoesNotContain("Exception", output.ToString());
        }
    }
}

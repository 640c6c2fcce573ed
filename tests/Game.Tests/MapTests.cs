/*
 * Checks the stage map, the level-select screen reached from it, and the loading scenes that lead
 * into a level. Select reads the level-select screen from the GUI manager; OpenSelect marks the
 * first levels of stage 0 beaten, loads the map, touches the stage sensor and presses Jump. Tests
 * check panel texts, the selected level index, which levels may be chosen, the Globals that
 * starting a level sets, and the marker walking the map path in SceneLoadingLevel before the next
 * level loads and the save is written.
 */
using System.IO;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 5–7: the stage map, level select and start, between levels.</summary>
    public class MapTests : GameTest
    {
        static ScreenSelectLevel Select
        {
            get { return RIPGUIManager.Instance.screenSelectLevel; }
        }

        /// <summary>Opens the map with levels before reached beaten, and the stage's level select.</summary>
        void OpenSelect(int reached)
        {
            // With reached 2, levels 0 and 1 are beaten, and selection opens on level 2, the first
            // unbeaten one.
            for (int i = 0; i < reached; i++)
            {
                Data.stages[0].levels[i].isBeaten = true;
            }
            Run("load SceneMap\nwait 0.3\ntouch Stage0Sensor\npress Jump\nwait 0.1");
        }

        [Fact]
        public void StageSensorShowsItsPanelAndJumpOpensLevelSelect()
        {
            Run("load SceneMap\nwait 0.3");
            // Before the touch nothing under Stage0/title prints; the panel appears 0.4 seconds
            // after touching and is gone 0.4 seconds after leaving.
            Assert.DoesNotContain("Stage0/title", Run("show"));
            string shown = Run("touch Stage0Sensor\nwait 0.4\nshow");
            Assert.Contains("SceneMap/Stage0/title: The Office", shown);
            Assert.Contains("Stage0/panel/gui/textLocation: Downtown", shown);
            Assert.Contains("Stage0/panel/gui/textTime: 08:00 a.m.", shown);
            // With no best time recorded the panel shows --:--.
            Assert.Contains("Stage0/panel/gui/textBestTime: --:--", shown);
            Assert.DoesNotContain("Stage0/title", Run("leave Stage0Sensor\nwait 0.4\nshow"));

            // Pause does nothing on the map; Select opens the data screen.
            Run("touch Stage0Sensor\npress Pause\nwait 0.1");
            Assert.False(GameManager.Instance.Paused);
            Run("press Select\nwait 0.1");
            Assert.True(RIPGUIManager.Instance.screenData.isShown);
            Run("press Exit\nwait 0.1");
            Assert.False(GameManager.Instance.Paused);

            // One beaten level makes level 1 the selection's start, and opening the screen pauses
            // the game.
            Data.stages[0].levels[0].isBeaten = true;
            Run("press Jump\nwait 0.1");
            Assert.True(Select.isShown);
            Assert.True(GameManager.Instance.Paused);
            Assert.Equal(0, Select.mapLevels.stageIndex);
            Assert.Equal(1, Select.mapLevels.levelIndex);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void LevelSelectMovesAmongReachedLevelsAndFillsTheNote()
        {
            // Unlocking the level's first memento makes its icon appear in the note, while the
            // second slot keeps a null sprite.
            Data.stages[0].levels[2].mementos[0].isUnlocked = true;
            OpenSelect(2);
            ScreenSelectLevelNote note = Select.note;
            Assert.Equal(2, Select.mapLevels.levelIndex);
            Assert.Equal("\"Bongo Run\"", note.textTitle.text);
            Assert.Equal("Break room", note.textLocation.text);
            // Noon shows as 12.
            Assert.Equal("12:30 p.m.", note.textTime.text);
            int count = Data.stages[0].levels[2].mementos.Count;
            // Each memento slot is active only up to the level's memento count.
            for (int i = 0; i < note.mementos.Count; i++)
            {
                Assert.Equal(i < count, note.mementos[i].activeSelf);
            }
            Assert.Equal(Data.stages[0].levels[2].mementos[0].icon, note.mementos[0].transform.Find("icon").GetComponent<SpriteRenderer>().sprite);
            Assert.Null(note.mementos[1].transform.Find("icon").GetComponent<SpriteRenderer>().sprite);

            // Levels past the reached one cannot be chosen.
            Run("axis Horizontal 1\nwait 0.1\naxis Horizontal 0\nwait 0.1");
            Assert.Equal(2, Select.mapLevels.levelIndex);
            Run("axis Vertical 1\nwait 0.1\naxis Vertical 0\nwait 0.1");
            Assert.Equal(1, Select.mapLevels.levelIndex);
            Assert.Equal("10:15 a.m.", note.textTime.text);
            Assert.Equal("\"Going Down\"", note.textTitle.text);

            // Closing the screen unpauses and puts the time scale back to 1.
            Run("press Exit\nwait 0.1");
            Assert.False(Select.isShown);
            Assert.False(GameManager.Instance.Paused);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void StartFromFirstLevelBeginsRunThroughLoading()
        {
            // Run values are set first so starting at level 0 can be seen to clear the death count
            // and flag a run from the stage's start.
            Globals.numDeath = 3;
            Globals.gameTimer = 50;
            OpenSelect(0);
            string printed = Run("press Jump\nwait 1.1\nshow");
            Assert.Equal(0, Globals.currentStageIndex);
            Assert.Equal(0, Globals.currentLevelIndex);
            Assert.True(Globals.isStageStartedAtBeginning);
            Assert.Equal(0, Globals.numDeath);
            Assert.Contains("scene SceneLoading", printed);
            // Only the first loading image is shown.
            Assert.Contains("Loading/textProTips: pro tips: ", printed);
            SceneLoading loading = Object.FindObjectOfType<SceneLoading>();
            Assert.True(loading.imageLoadings[0].activeSelf);
            Assert.False(loading.imageLoadings[1].activeSelf);
            // The cover fades out from opaque.
            Assert.InRange(loading.blocker.GetComponent<SpriteRenderer>().color.a, 0f, 0.1f);

            Assert.Contains("[scene] SceneLevel1a", Run("wait 0.5"));
            // The save file exists once level 1a has loaded.
            Assert.True(File.Exists(Path.Combine(dataPath, Data.fileName)));
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void StartFromLaterLevelKeepsTheRun()
        {
            Globals.numDeath = 3;
            // Starting from level 1 clears isStageStartedAtBeginning and keeps the three deaths.
            Globals.isStageStartedAtBeginning = true;
            OpenSelect(1);
            Assert.Contains("[scene] SceneLevel1b", Run("press Jump\nwait 1.6"));
            Assert.Equal(1, Globals.currentLevelIndex);
            Assert.False(Globals.isStageStartedAtBeginning);
            Assert.Equal(3, Globals.numDeath);
        }

        [Fact]
        public void BetweenLevelsWalksTheMarkerToTheNextLevelThenLoadsIt()
        {
            // GotoLevel starts the transition; 0.4 seconds in, bloom and the camera cover are
            // mid-fade, so they are checked against ranges rather than exact values.
            Run("load SceneLevel1a\nwait 0.3\nsend Level GotoLevel SceneLevel1b\nwait 0.4");
            BloomAndFlares bloom = Object.FindObjectOfType<BloomAndFlares>();
            Assert.True(bloom.bloomIntensity > 10 && bloom.bloomIntensity < 45);
            float cover = Object.FindObjectOfType<RIPCameraController>().blocker.GetComponent<SpriteRenderer>().color.a;
            Assert.True(cover > 0.2f && cover < 0.8f);

            Assert.Contains("[scene] SceneLoadingLevel", Run("wait 0.5"));
            SceneLoadingLevel loading = Object.FindObjectOfType<SceneLoadingLevel>();
            Assert.False(loading.textLoading.activeSelf);
            Run("wait 1.3");
            // After 1.3 seconds the marker rests on the first point of level 1's path and the
            // loading text shows, while no save has been written yet.
            Assert.Equal((Vector2)loading.map.maps[0].levels[1].path[0].position, (Vector2)loading.map.icon.transform.position);
            Assert.True(loading.textLoading.activeSelf);
            Assert.False(File.Exists(Path.Combine(dataPath, Data.fileName)));

            // The save is written when level 1b loads, and the current level index moves to 1.
            Assert.Contains("[scene] SceneLevel1b", Run("wait 1"));
            Assert.True(File.Exists(Path.Combine(dataPath, Data.fileName)));
            Assert.Equal(1, Globals.currentLevelIndex);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void AnotherMarkerWalkStopsTheOneRunning()
        {
            // The scene is loaded for a walk from level 0 toward 1b; AnimateLevel(0, 0) starts
            // another, and the marker ends on level 0's first path point, so the earlier walk did
            // not carry on.
            Globals.currentLevelIndex = 0;
            Globals.nextSceneName = "SceneLevel1b";
            Run("load SceneLoadingLevel\nwait 0.1");
            MapLevels map = Object.FindObjectOfType<SceneLoadingLevel>().map;
            map.AnimateLevel(0, 0);
            Run("wait 1.5");
            Assert.Equal((Vector2)map.map.levels[0].path[0].position, (Vector2)map.icon.transform.position);
        }
    }
}

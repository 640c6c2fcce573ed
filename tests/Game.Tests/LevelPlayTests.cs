/*
 * Plays SceneLevel1a and SceneLevel1b through the script host and checks the arrival notice, HUD
 * timers, checkpoints, the timed memento pickup, memo notices, death and restart, and the pause
 * menu. Manager, Game and Memento expose the level manager, the game manager and the current
 * level's data. This lets the assertions check state directly as well as the show dump. Several
 * checks rely on the base class defaults, such as a stage not started at its beginning.
 */
using System;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Playing a level: growls, HUD, checkpoints, mementos, memos, death and restart, pause.</summary>
    public class LevelPlayTests : GameTest
    {
        static RIPLevelManager Manager
        {
            get { return RIPLevelManager.InstanceRIP; }
        }

        /// <summary>
        /// Reaches the data through the Level component on the manager's object, so it indexes the
        /// mementos of whichever level is loaded.
        /// </summary>
        static MementoData Memento(int index)
        {
            return Manager.GetComponent<Level>().levelData.mementos[index];
        }

        static GameManager Game
        {
            get { return PersistentSingleton<GameManager>.Instance; }
        }

        [Fact]
        public void PlayingALevelGrowlsCountsAndCollects()
        {
            string printed = Run("load SceneLevel1a\nwait 1\nshow");
            Assert.Contains("growlLevelPrefab(Clone)/textLocation: Office lobby", printed);
            Assert.Contains("growlLevelPrefab(Clone)/textHour: 08", printed);
            Assert.Contains("growlLevelPrefab(Clone)/textMinute: 45 a.m.", printed);
            // Noon shows as 12.
            GrowlLevel growl = Find<GrowlLevel>("growlLevelPrefab(Clone)");
            growl.Show(Data.stages[0].levels[2]);
            Assert.Equal("12", growl.textHour.text);
            Assert.Contains("textDeath: 0", printed);
            // The stage timer reads --:-- because the base leaves isStageStartedAtBeginning false.
            Assert.Contains("textTimer: --:--", printed);
            Assert.Contains("textTimerLevel: 00:00", printed);
            Assert.True(Data.timePlayed > 0.9f);
            Assert.True(Data.GetMemo("level1a1").isUnlocked);

            // Touching Checkpoint1 after Checkpoint2 leaves the index at 2, so an earlier
            // checkpoint does not take it back.
            Run("touch Checkpoint2\ntouch Checkpoint1");
            Assert.Equal(2, Manager.currentCheckPointIndex);

            // A memento is not unlocked on touch; a count runs first. Only about 1.6 s after the
            // touch is it unlocked and stored as lastMementoObtained, which the data screen uses.
            printed = Run("touch Memento_badge\nwait 0.5\nshow");
            Assert.Contains("panelTimer/textTimer: .98s", printed);
            Assert.False(Memento(0).isUnlocked);
            printed = Run("wait 1.1\nshow");
            Assert.True(Memento(0).isUnlocked);
            Assert.Same(Memento(0), Globals.lastMementoObtained);
            Assert.Contains("panelObtained/label: Obtained!", printed);
            // 1 + 0.5 + 1.1 = 2.6 s of play reads 00:02, so the seconds are truncated.
            Assert.Contains("textTimerLevel: 00:02", printed);
        }

        [Fact]
        public void HudShowsTheStageTimeOnlyForAStageStartedAtItsBeginning()
        {
            Globals.isStageStartedAtBeginning = true;
            Assert.Contains("textTimer: 00:00", Run("load SceneLevel1a\nwait 0.1\nshow"));
            Globals.gameTimer = 3725.5f;
            string printed = Run("load SceneLevel1b\nwait 0.1\nshow");
            // 3725.5 s drops its fraction and reads +01:02:05, while the level timer starts again
            // at 00:00 in the new level.
            Assert.Contains("textTimer: +01:02:05", printed);
            Assert.Contains("textTimerLevel: 00:00", printed);
            Globals.isStageStartedAtBeginning = false;
            // No reload is needed: the HUD follows the flag within 0.1 s.
            Assert.Contains("textTimer: --:--", Run("wait 0.1\nshow"));
        }

        [Fact]
        public void AMementoCountRestartsWithAnotherAndIsCancelledByDeath()
        {
            Run("load SceneLevel1a\nwait 0.2\ntouch Memento_badge\nwait 1\ntouch Memento_mug\nwait 1");
            // Only the mug's tick still plays.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), source => source.clip.name == "sfx_memento_tick" && source.isPlaying);
            Assert.False(Memento(0).isUnlocked);
            Assert.False(Memento(1).isUnlocked);
            // The mug unlocks 1.6 s after its touch, the same span as a single memento, and the
            // badge it cut off never unlocks.
            Run("wait 0.6");
            Assert.True(Memento(1).isUnlocked);
            Assert.False(Memento(0).isUnlocked);

            // The badge, taken but not unlocked, comes back on respawn; dying during its count cancels it.
            Run("touch Obstacle_stapler/object\nwait 2.5\npress Jump\nwait 0.1\ntouch Memento_badge\nwait 0.5\ntouch Obstacle_stapler/object\nwait 3");
            Assert.False(Memento(0).isUnlocked);
            Assert.Null(Manager.mementoProcessing);

            // The cancelled count's notice timer is stopped too, so it cannot hide the next count's notice.
            Transform growl = RIPGUIManager.Instance.screenGrowl.growlMemento.transform;
            Run("press Jump\nwait 0.1\ntouch Memento_badge\nwait 4.5");
            Assert.True(growl.localPosition.x > -1f);
        }

        [Fact]
        public void AMemoGrowlsOnlyTheFirstTime()
        {
            Run("load SceneLevel1a\nwait 0.5");
            Transform growl = RIPGUIManager.Instance.screenGrowl.growlMemo.transform;
            Assert.True(Data.GetMemo("level1a1").isUnlocked);
            Assert.True(growl.localPosition.x > -5f);
            Run("wait 6.5");
            // After 6.5 s the notice is back at its resting x of -5, and collecting the same memo
            // again does not bring it out.
            Assert.Equal(-5f, growl.localPosition.x, 3);
            Run("send Level CollectMemo level1a1\nwait 0.5");
            Assert.Equal(-5f, growl.localPosition.x, 3);
        }

        [Fact]
        public void DyingShowsTheTombstoneAndJumpRestartsAtTheLastCheckpoint()
        {
            Run("load SceneLevel1a\nwait 0.2\ntouch Checkpoint1\ntouch Obstacle_stapler/object");
            ObstacleData stapler = Manager.GetComponent<Level>().levelData.obstacles[0];
            // Meeting an obstacle records it even when it kills. The death counts both in the run
            // and in the saved total, and time slows to half.
            Assert.True(stapler.isUnlocked);
            Assert.Equal(1, Globals.numDeath);
            Assert.Equal(1, Data.numTotalDeaths);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<TimmyDeadHead>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<TimmyDeadBody>());

            string printed = Run("wait 2.5\nshow");
            DateTime now = DateTime.Now;
            // The born year is 28 years back before August 22 and 27 years back from that day on.
            // On March 1 of year Y it reads Y-28; on September 1 it reads Y-27. The dead date uses
            // the invariant culture, so the month name is English.
            Assert.Contains("panel/textBornDate: August 22, " + (now.Year - (now < new DateTime(now.Year, 8, 22) ? 28 : 27)), printed);
            Assert.Contains("panel/textDeadDate: " + now.ToString("MMMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture), printed);
            Assert.Contains("panel/textDeathBy: Stapler", printed);
            Assert.Contains("panel/textLocation: Office lobby", printed);
            Assert.Contains("textDeath: 1", printed);

            Assert.Contains("Restart!", Run("press Jump"));
            Assert.False(RIPGUIManager.Instance.screenDead.isShown);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(((TimmyCharacter)Game.Player).isKilled);
            Assert.Equal(10f, Game.Player.transform.position.x);
            Assert.Null(UnityEngine.Object.FindObjectOfType<TimmyDeadHead>());
        }

        [Fact]
        public void TheDeathSequenceIgnoresASecondKillAnEarlyJumpAndPause()
        {
            Run("load SceneLevel1a\nwait 0.2\ntouch Checkpoint2\ntouch Checkpoint1\ntouch Obstacle_stapler/object\npress Jump\ntouch Obstacle_lamp/object\nwait 0.1");
            // A lamp touch and a direct KillPlayer during the death sequence add no death.
            Manager.KillPlayer();
            Assert.Equal(1, Globals.numDeath);
            Assert.Equal(1, Data.numTotalDeaths);
            Assert.True(RIPGUIManager.Instance.screenDead.isShown);

            Run("wait 2.5\npress Pause");
            Assert.False(Game.Paused);
            Assert.False(RIPGUIManager.Instance.screenPause.isShown);
            Run("press Jump");
            // The respawn is at x 20, Checkpoint2's position, because touching Checkpoint1 second
            // left the index at 2. The early Jump before the tombstone did not restart the level.
            Assert.Equal(20f, Game.Player.transform.position.x);
        }

        [Fact]
        public void PauseStopsTimeAndItsMenuResumesOrExitsToTheMap()
        {
            Run("load SceneLevel1a\nwait 0.2");
            Assert.Contains("menu/Resume: Resume", Run("press Pause\nwait 0.5\nshow"));
            Assert.True(Game.Paused);
            Assert.Equal(0f, Time.timeScale);
            float levelTimer = Globals.levelTimer;
            Run("wait 0.5");
            // With the time scale at 0, the level timer does not move during the wait.
            Assert.Equal(levelTimer, Globals.levelTimer);

            Run("press Pause");
            Assert.False(Game.Paused);
            Assert.Equal(1f, Time.timeScale);
            // Jump on the freshly opened menu picks Resume.
            Run("press Pause\nwait 0.1\npress Jump");
            Assert.False(Game.Paused);
            Assert.False(RIPGUIManager.Instance.screenPause.isShown);

            // One push down selects the next menu item. Jump on it goes through SceneLoading to
            // the map with the time scale back at 1.
            string printed = Run("press Pause\naxis Vertical -1\nwait 0.1\naxis Vertical 0\npress Jump\nwait 1\nshow");
            Assert.Contains("[scene] SceneLoading", printed);
            Assert.Contains("scene SceneMap", printed);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}

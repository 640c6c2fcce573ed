/*
 * Checks the end-of-stage scene. SetRun fills the Globals that a finished run leaves behind, and
 * loading SceneEnding then counts deaths and time, grants achievements, saves, reveals badges and
 * keeps best times. Its Exit and Jump inputs reject or approve the run. Each load evaluates the
 * current Globals again, so one test can replay several runs in a row against the same
 * DataManager.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 15: the stage ending after a run.</summary>
    public class EndingTests : GameTest
    {
        /// <summary>What a run leaves behind when it reaches the ending.</summary>
        static void SetRun(int stage, bool fromStart, int deaths, float time)
        {
            Globals.currentStageIndex = stage;
            Globals.isStageStartedAtBeginning = fromStart;
            Globals.numDeath = deaths;
            Globals.gameTimer = time;
        }

        static bool Unlocked(string id)
        {
            return Data.GetAchievement(id).isUnlocked;
        }

        [Fact]
        public void EndingCountsTheRunUnlocksRevealsSavesThenRejectAndApprove()
        {
            SetRun(0, true, 3, 83.5f);
            Data.GetMementosAtStage(0).ForEach(m => m.isUnlocked = true);
            string printed = Run("load SceneEnding\nwait 0.1");
            // Saving and unlocking are already done 0.1 s after the load, before the badges are
            // revealed.
            Assert.True(Data.HasSaveData());
            // Collecting every stage-0 memento grants officescollector. Workaholic stays locked
            // because no obstacle was marked as met.
            Assert.True(Unlocked("officescollector"));
            Assert.True(Unlocked("employeeofthemonth"));
            Assert.False(Unlocked("workaholic"));
            List<SceneEndingBadge> badges = Find<SceneEnding>("Ending").badges;
            Assert.Equal(3, badges.Count);
            // Badge icons start hidden and match their achievement only after the 4 s wait.
            Assert.All(badges, badge => Assert.False(badge.icon.activeSelf));

            printed = Run("wait 4\nshow");
            Assert.Contains("Ending/textDeath: 3", printed);
            // 83.5 s is 1 min 23.5 s, shown as 01:23.500. The stored bestTime was 0, so the run is
            // a new record.
            Assert.Contains("Ending/textTimer: 01:23.500", printed);
            Assert.Contains("new record", printed);
            Assert.Equal(83.5f, Data.stages[0].bestTime);
            Assert.All(badges, badge => Assert.Equal(badge.achievement.isUnlocked, badge.icon.activeSelf));

            // Exit stamps the sheet rejected and stays in SceneEnding. Jump then approves, moves
            // on to the map and advances the stage index from 0 to 1.
            printed = Run("press Exit\nwait 0.5\nshow");
            Assert.Contains("stampRejectPrefab(Clone)/text: rejected", printed);
            Assert.Equal("SceneEnding", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            printed = Run("press Jump\nwait 1.5");
            Assert.Contains("[scene] SceneMap", printed);
            Assert.Equal(1, Globals.currentStageIndex);
        }

        [Fact]
        public void EachAchievementAndTheRecordOnlyOnTheirOwnCondition()
        {
            // Stage 0, every obstacle met, not from the beginning: workaholic only, no record.
            SetRun(0, false, 0, 50f);
            Data.GetObstaclesAtStage(0).ForEach(o => o.isUnlocked = true);
            Run("load SceneEnding\nwait 4");
            Assert.True(Unlocked("workaholic"));
            Assert.False(Unlocked("officescollector") || Unlocked("employeeofthemonth"));
            Assert.False(Find<SceneEnding>("Ending").isNewRecord);
            // A run not started at the beginning is not timed for the record, so bestTime keeps
            // its default of 0.
            Assert.Equal(0f, Data.stages[0].bestTime);

            // Stage 1 from the beginning with 10 deaths: the first full run sets the record, no isis.
            SetRun(1, true, 10, 100f);
            Data.GetObstaclesAtStage(1).ForEach(o => o.isUnlocked = true);
            Run("load SceneEnding\nwait 4");
            Assert.True(Unlocked("thutmose"));
            // 10 deaths earns no isis, while the 9-death run below does, so the death limit lies
            // between the two.
            Assert.False(Unlocked("isis") || Unlocked("antiquities"));
            Assert.Equal(100f, Data.stages[1].bestTime);

            // A slower run with 9 deaths: isis, no record; a stage with no mementos counts as all
            // collected; approve on the last stage stays on it.
            SetRun(1, true, 9, 120f);
            Data.stages[1].levels.ForEach(l => l.mementos.Clear());
            Run("load SceneEnding\nwait 4");
            Assert.True(Unlocked("isis"));
            Assert.True(Unlocked("antiquities"));
            // 120 s is slower than the stored 100 s, so the record stays.
            Assert.False(Find<SceneEnding>("Ending").isNewRecord);
            Assert.Equal(100f, Data.stages[1].bestTime);
            Assert.Contains("[scene] SceneMap", Run("press Jump\nwait 1.5"));
            Assert.Equal(1, Globals.currentStageIndex);
        }
    }
}

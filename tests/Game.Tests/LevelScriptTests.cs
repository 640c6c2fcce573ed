/*
 * Drives each level of the first stage through scripted commands and checks that its sensors start
 * their sequences: cutscenes, talent and memo unlocks, camera look-ahead, lift doors, the boss
 * fight and the scene that follows. Each test loads a scene with Run, sends sensor events to the
 * object named Level, waits simulated seconds, then reads state from scene objects and from Data.
 * ReadThrough is shared by every test that meets a cutscene: it asserts the cutscene is active,
 * then presses Jump until it completes. The text Run returns is kept to check which scene loads
 * next.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 14, first stage: each level's sensors run their sequences in the example's scenes.</summary>
    public class LevelScriptTests : GameTest
    {
        /// <summary>Jump through a playing cutscene's lines until it completes.</summary>
        void ReadThrough(string name)
        {
            // The assertion fails the test at once if the sensor did not start the cutscene,
            // before any Jump is pressed.
            CutScene cutScene = Find<CutScene>(name);
            Assert.True(cutScene.isActive, name + " plays");
            // Ten presses cap the loop, so a cutscene that never completes ends in the failed
            // assertion below rather than an endless loop; a cutscene needing more than ten
            // presses would also fail here.
            for (int i = 0; i < 10 && !cutScene.isCompleted; i++)
            {
                Run("press Jump");
            }
            Assert.True(cutScene.isCompleted, name + " completes");
        }

        /// <summary>
        /// Read anew on each access, so the character of a freshly loaded scene is used, not one
        /// kept from before a reload.
        /// </summary>
        static TimmyCharacter Player
        {
            get { return GameManager.Instance.Player.GetComponent<TimmyCharacter>(); }
        }

        [Fact]
        public void Level1aDoubleJumpZombieLiftAndHelicopterToLevel1b()
        {
            // The half-second wait lets the loaded scene start before the player is read; one jump
            // is the level's starting count, raised to two only after both double-jump cutscenes.
            Run("load SceneLevel1a\nwait 0.5");
            Assert.Equal(1, Player.BehaviorParameters.NumberOfJumps);
            Run("send Level SensorCutSceneDoubleJumpTriggered\nwait 2");
            ReadThrough("cutSceneDoubleJump");
            // The second double-jump cutscene follows the first after this pause, and the jump
            // count, talent and memo are checked only once both are read through.
            Run("wait 3.5");
            ReadThrough("cutSceneDoubleJump2");
            Assert.Equal(2, Player.BehaviorParameters.NumberOfJumps);
            Assert.True(Data.talents.Find(t => t.id == "doublejump").isUnlocked);
            Assert.True(Data.GetMemo("level1a2").isUnlocked);

            RIPCameraController camera = Find<RIPCameraController>("MainCamera");
            // Entering the lift sets the camera's fixed horizontal look-ahead to 7, and leaving
            // sets it back to 0.
            Run("send Level SensorLiftTriggered");
            Assert.Equal(7f, camera.fixedLookAhead.x);
            Run("send Level SensorLiftExitTriggered");
            Assert.Equal(0f, camera.fixedLookAhead.x);

            // The lift door is open while the cutscene runs and closed a tenth of a second after
            // it ends; a negative x scale means the player faces left, and CanMove shows control
            // came back.
            Run("send Level SensorZombroTriggered\nwait 1");
            Animator lift = Find<Level1a>("Level").liftZombro.animator;
            Assert.True(lift.GetBool("isOpen"));
            ReadThrough("cutSceneZombro");
            Run("wait 0.1");
            Assert.False(lift.GetBool("isOpen"));
            Assert.True(Player.transform.localScale.x < 0);
            Assert.True(GameManager.Instance.CanMove);

            Level1a level = Find<Level1a>("Level");
            // The printed text of both waits is joined so the scene line is found whichever wait
            // prints it; three seconds in, the helicopter shows and the level already counts as
            // beaten.
            string printed = Run("send Level SensorHelicopterTriggered\nwait 3");
            Assert.True(level.helicopter.activeSelf);
            Assert.True(level.levelData.isBeaten);
            printed += Run("wait 6");
            Assert.Contains("[scene] SceneLevel1b", printed);
        }

        [Fact]
        public void Level1aSkippedDoubleJumpStillRewardsAndPlaysOnlyWhileOneJump()
        {
            // Select is pressed two seconds into the double-jump cutscene to skip it; skipping
            // still grants the second jump and the memo and leaves the cutscene manager idle.
            Run("load SceneLevel1a\nwait 0.5\nsend Level SensorCutSceneDoubleJumpTriggered\nwait 2\npress Select\nwait 0.1");
            Assert.False(Find<CutScene>("cutSceneDoubleJump").isActive);
            Assert.Equal(2, Player.BehaviorParameters.NumberOfJumps);
            Assert.True(Data.GetMemo("level1a2").isUnlocked);
            Assert.False(RIPCutSceneManager.Instance.isPlaying);

            // Firing the sensor again with two jumps already set must not replay the cutscene, and
            // the player keeps control.
            Run("send Level SensorCutSceneDoubleJumpTriggered\nwait 2");
            Assert.False(Find<CutScene>("cutSceneDoubleJump").isActive);
            Assert.True(GameManager.Instance.CanMove);
        }

        [Fact]
        public void Level1bFallsEachFixedStepAndItsEndLoadsLevel1c()
        {
            Run("load SceneLevel1b\nwait 1");
            // One second later the player is 0.8 units lower, compared to two decimal places.
            float y = Player.transform.position.y;
            Run("wait 1");
            Assert.Equal(y - 0.8f, Player.transform.position.y, 2);
            Assert.False(Find<Level1b>("Level").block.activeSelf);

            // show prints the visible texts, so the finish message is caught before the loading
            // scene and level 1c follow within the next 1.2 seconds.
            string printed = Run("send Level SensorFinishTriggered\nwait 0.3\nshow\nwait 1.2");
            Assert.Contains("Not that bad...", printed);
            Assert.Contains("[scene] SceneLoading", printed);
            Assert.Contains("[scene] SceneLevel1c", printed);
        }

        [Fact]
        public void Level1cIntroOnlyFromTheStartThenBongoRunAndZombieLift()
        {
            // Loading from the start plays the intro line; after a checkpoint, a death on the
            // coffee obstacle and a Jump to respawn, the restart message prints but the intro does
            // not.
            string printed = Run("load SceneLevel1c\nwait 3");
            Assert.Contains("Such an extraordinary day in the office", printed);
            printed = Run("touch Checkpoint1\ntouch Obstacle_coffee/object\nwait 3\npress Jump\nwait 3");
            Assert.Contains("Restart!", printed);
            Assert.DoesNotContain("Such an extraordinary day", printed);
            Assert.True(GameManager.Instance.CanMove);

            Level1c level = Find<Level1c>("Level");
            Run("send Level SensorBongoTeamTriggered\nwait 2");
            // The lead faces left while the team runs, and both are hidden eight seconds after the
            // sensor.
            Assert.True(level.bongoLead.transform.localScale.x < 0);
            Assert.True(level.bongoTeam.activeSelf);
            Run("wait 6");
            Assert.False(level.bongoTeam.activeSelf);
            Assert.False(level.bongoLead.activeSelf);

            Run("send Level SensorZombroTriggered\nwait 1");
            ReadThrough("cutSceneZombro");
            printed = Run("wait 0.5");
            Assert.Contains("mark_speechless", printed);
            Assert.False(level.liftZombro.animator.GetBool("isOpen"));
        }

        [Fact]
        public void Level1dBossLosesAThirdPerMirroredChargeAndEndsEmpty()
        {
            // The gate and boss sensors fire back to back and Select is pressed before the health
            // bar is read full at 1.
            Run("load SceneLevel1d\nwait 0.5\nsend Level SensorBossGateTriggered\nsend Level SensorBossTriggered\nwait 0.5\npress Select\nwait 0.5");
            Level1d level = Find<Level1d>("Level");
            HealthBarBoss bar = RIPGUIManager.Instance.GUI.healthBar;
            Assert.True(level.boss.activeSelf);
            Assert.Equal(1f, bar.value);
            List<float> values = new List<float>();
            List<int> sides = new List<int>();
            // Steps the engine one frame at a time, at most 2000 times, until the boss is hidden;
            // at each change of the bar, its new value and the boss's side of the player (-1 left,
            // 1 right) are recorded.
            for (int i = 0; i < 2000 && level.boss.activeSelf; i++)
            {
                EngineLoop.Step();
                // Compared with the last recorded value, or 1 before any change, so only changes
                // are logged, not every frame.
                if (bar.value != (values.Count == 0 ? 1f : values[values.Count - 1]))
                {
                    values.Add(bar.value);
                    sides.Add(System.Math.Sign(level.boss.transform.position.x - Player.transform.position.x));
                }
            }
            // Three hits of a third each, 1 to 2/3, 1/3 and 0, with sides -1, 1, -1: consecutive
            // hits land with the boss on alternating sides of the player.
            Assert.Equal(new float[] { 2 / 3f, 1 / 3f, 0f }, values.ToArray());
            Assert.Equal(new int[] { -1, 1, -1 }, sides.ToArray());
            Assert.False(level.boss.activeSelf);
            // After the fight the right bound is hidden while the left one stays.
            Assert.False(level.bossBoundRight.activeSelf);
            Assert.True(level.bossBoundLeft.activeSelf);
        }

        [Fact]
        public void Level1dPipesFallThenGrimMemoAndPortalToSceneEnding()
        {
            // Three seconds after the sensor every pipe in the list and the last pipe have fallen,
            // and the dust emission is off.
            Run("load SceneLevel1d\nwait 0.5\nsend Level SensorFallingPipesTriggered\nwait 3");
            Level1d level = Find<Level1d>("Level");
            foreach (FallingObstacle pipe in level.fallingPipes)
            {
                Assert.True(pipe.fallenObject.activeSelf);
            }
            Assert.True(level.lastFallingPipes.fallenObject.activeSelf);
            Assert.False(level.fallingPipesDust.emission.enabled);

            // The memo unlocks by the cutscene's end; the portal shows within three seconds, and
            // within nine more the level is beaten and SceneEnding loads.
            Run("send Level SensorCutSceneGrimTriggered\nwait 1.2");
            ReadThrough("cutSceneGrim");
            Assert.True(Data.GetMemo("level1d").isUnlocked);
            string printed = Run("wait 3");
            Assert.True(level.warpPortal.activeSelf);
            printed += Run("wait 9");
            Assert.True(Data.levels.Find(l => l.id == "level1d").isBeaten);
            Assert.Contains("[scene] SceneEnding", printed);
        }
    }
}

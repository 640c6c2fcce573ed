/*
 * Loads each stage-2 level and the map, then fires their scripted sequences by sending sensor
 * messages to named objects. It checks objects, cameras, bounds and unlocked memos as time passes.
 * Open loads a scene, waits 1 s and returns its Level subclass, so fields such as grimReaper or
 * bridges can be read directly. The waits are placed before, during or after timed steps, so
 * changing a sequence's timing means moving the waits here too.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 14 for the second stage and the map: each level's sensors run their sequences.</summary>
    public class LevelScript2Tests : GameTest
    {
        T Open<T>(string scene) where T : Level
        {
            Run("load " + scene + "\nwait 1");
            return Find<T>("Level");
        }

        /// <summary>
        /// Counts active instantiated copies of a prefab by the (Clone) suffix that Unity adds to
        /// their names.
        /// </summary>
        static int Spawned(string name)
        {
            return Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");
        }

        [Fact]
        public void Level2f2GrimCutsceneGivesTheMemoAndItsPortalEndsTheStage()
        {
            Level2f2 level = Open<Level2f2>("SceneLevel2f2");
            string printed = Run("send Level SensorCutSceneGrimTriggered\nwait 1.5\nshow\npress Jump\npress Jump\nshow");
            Assert.Contains("cutSceneGrim/dialogue/dialogueUI/text: Is this the end?", printed);
            // Only output from the last "scene SceneLevel2f2" onward is searched, so the reply
            // must appear in the second dump, after the two Jump presses.
            Assert.Contains("text: Only of the museum.", printed.Substring(printed.LastIndexOf("scene SceneLevel2f2")));
            Assert.True(level.grimReaper.activeSelf);
            Run("press Jump\npress Jump\npress Jump\npress Jump\nwait 0.5");
            Assert.True(Data.GetMemo("level2f").isUnlocked);
            Assert.True(level.warpPortal.activeSelf);
            // The portal ends the stage within 6 s, and the "Exception" check catches any
            // exception text printed during the scene switch.
            printed = Run("wait 6\nshow");
            Assert.Contains("[scene] SceneEnding", printed);
            Assert.True(level.levelData.isBeaten);
            Assert.DoesNotContain("Exception", printed);
        }

        [Fact]
        public void Level2aWakesUpAndItsGrimCutsceneGivesTheMemo()
        {
            Level2a level = Open<Level2a>("SceneLevel2a");
            // The waking line appears within 2.5 s without any input.
            Assert.Contains("Those weird dreams again...", Run("wait 2.5"));
            Run("send Level SensorCutSceneGrimTriggered\nwait 2");
            RIPCameraController camera = Find<RIPCameraController>("MainCamera");
            Assert.True(camera.isCinematicMode && level.grimReaper.activeSelf);
            Assert.Contains("mark_swt", Run("press Jump\npress Jump\npress Jump\npress Jump\npress Jump\npress Jump\nwait 0.5"));
            Assert.True(Data.GetMemo("level2a").isUnlocked);
            Assert.False(camera.isCinematicMode || level.grimReaper.activeSelf);
            Assert.True(GameManager.Instance.CanMove);
        }

        [Fact]
        public void Level2bWormGroundsFollowTheWormsBoundsWidenAndTheGliderFlies()
        {
            Level2b level = Open<Level2b>("SceneLevel2b");
            // The worm's ground stays hidden 1.5 s after the trigger, shows by 2.5 s, and is gone
            // together with the head by 6 s.
            Run("send wormUp SensorTriggered\nwait 1.5");
            Assert.False(level.wormUpGround.activeSelf);
            Run("wait 1");
            Assert.True(level.wormUpGround.activeSelf);
            Run("wait 3.5");
            Assert.False(level.wormUpGround.activeSelf || level.wormUpHead.activeInHierarchy);
            Run("send wormDown SensorTriggered\nwait 2.8");
            Assert.True(level.wormDownGround.activeSelf);

            // The new bound is wider on both sides and replaces the first one, which is
            // deactivated.
            Run("send Level SensorBoundTriggered");
            Assert.Same(level.levelBound1, RIPLevelManager.InstanceRIP.levelBounds);
            Assert.True(level.levelBound1.RightLimit > level.levelBound0.RightLimit && level.levelBound1.LeftLimit < level.levelBound0.LeftLimit);
            Assert.True(level.levelBound1.gameObject.activeSelf);
            Assert.False(level.levelBound0.gameObject.activeSelf);

            Run("send Level GliderTriggered\nwait 4");
            Assert.True(level.glider.isFinished);
            // The glider comes to rest within 0.1 below x 70.
            Assert.InRange(level.glider.transform.position.x, 69.9f, 70f);
        }

        [Fact]
        public void Level2cGrindersTrapOldManAndGrimOnce()
        {
            Level2c level = Open<Level2c>("SceneLevel2c");
            // grind0b waits until grind0a has finished, then hides it.
            Run("send grind0a SensorTriggered\nsend grind0b SensorTriggered\nsend Level SensorTrap_Triggered\nwait 0.5\nsend grind0b SensorTriggered");
            Assert.False(level.grind0b.isTriggered);
            Assert.True(level.grind0a.gameObject.activeSelf);
            Run("wait 0.7\nsend grind0b SensorTriggered");
            Assert.False(level.grind0a.gameObject.activeSelf);
            Assert.True(level.grind1a.gameObject.activeSelf && level.trap.activeSelf);

            // Select skips the first old man cutscene: the mummy opens and the second one never plays.
            Run("send Level SensorCutSceneOldManTriggered\nwait 0.5");
            // An x scale of -0.8 mirrors the mummy 0.5 s into the cutscene.
            Assert.Equal(-0.8f, level.oldManMummy.transform.localScale.x);
            Run("press Select\nwait 5");
            Assert.True(level.oldManMummyAnimator.GetBool("isOpen"));
            Assert.False(level.cutSceneOldMan2.isActive || Find<RIPCameraController>("MainCamera").isCinematicMode);
            Assert.True(GameManager.Instance.CanMove);

            // Select also skips the reaper cutscene and still grants the memo. A second trigger
            // shows neither the reaper nor the cutscene.
            Run("send Level SensorCutSceneGrimTriggered\nwait 2\npress Select\nwait 0.5");
            Assert.True(Data.GetMemo("level2c").isUnlocked);
            Run("send Level SensorCutSceneGrimTriggered\nwait 2");
            Assert.False(level.grimReaper.activeSelf || level.cutSceneGrim.isActive);
        }

        [Fact]
        public void Level2dSnakeWavesBreakThePlanksBombsHit()
        {
            Level2d level = Open<Level2d>("SceneLevel2d");
            // 6.2 s after the start sensor, all 14 planks have settled at y 5.
            Run("send Level SensorStartTouched\nwait 6.2");
            Assert.All(level.bridges, plank => Assert.Equal(5f, plank.transform.position.y, 3));
            // Wave 0: a fire on each of the row's 8 planks (the last is plank 13) and 4 at the sides.
            Run("wait 3.5");
            Assert.Equal(12, Spawned("fireHitPrefab"));
            Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "fireHitPrefab(Clone)" && t.position.x == 19.5f);
            Assert.Contains("Wave 3", Run("wait 29"));
            // Every bomb hit breaks its plank: only plank 5 stays, and sinks.
            Assert.Equal(new[] { 5 }, Enumerable.Range(0, 14).Where(i => level.bridges[i].activeSelf));
            // 14 planks minus the one survivor gives 13 hit effects, one dark or light effect per
            // broken plank.
            Assert.Equal(13, Spawned("bridgeDarkHitPrefab") + Spawned("bridgeLightHitPrefab"));
            Assert.Equal(-1f, level.bridges[5].transform.position.y, 3);
        }

        [Fact]
        public void Level2dRhythmicPlatformsAndSecretGate()
        {
            Level2d level = Open<Level2d>("SceneLevel2d");
            // At rest, platform 0 is shown with its collider and platform 1 is hidden; 2.5 s after
            // the start sensor they have swapped.
            Assert.True(level.platforms[0].platform.activeSelf);
            Assert.NotNull(level.platforms[0].platform.GetComponent<BoxCollider2D>());
            Assert.False(level.platforms[1].platform.activeSelf);
            Run("send Level SensorStartPlatformTouched\nwait 2.5");
            Assert.False(level.platforms[0].platform.activeSelf);
            Assert.True(level.platforms[1].platform.activeSelf);

            // Three Jump presses close the old man's dialogue. 1.5 s later the gate is open with
            // its particles, and control returns within 2 s more.
            Run("send Level SensorCutSceneOldManTriggered\nwait 0.5\npress Jump\npress Jump\npress Jump\nwait 1.5");
            Assert.True(level.gateParticle.gameObject.activeSelf && level.secretGate.GetBool("isOpen"));
            Run("wait 2");
            Assert.True(GameManager.Instance.CanMove);
        }

        [Fact]
        public void Level2eGroundRisesOnlyFromIdleAndLowersOnlyWhenRaised()
        {
            Level2e level = Open<Level2e>("SceneLevel2e");
            Transform ground = level.movingGround.transform;
            // The down sensor does nothing while the ground rests at -2.
            Run("send Level SensorMovingGroundDownTouched\nwait 0.5");
            Assert.Equal(-2f, ground.position.y);
            Run("send Level SensorMovingGroundUpTouched\nwait 1");
            // Within 1 s the rise reaches about 3.2 to 3.35, and the collider is off while the
            // ground is raised.
            Assert.InRange(ground.position.y, 3.19f, 3.35f);
            Assert.False(level.movingGround.GetComponent<BoxCollider2D>().enabled);
            Run("send Level SensorMovingGroundDownTouched\nwait 1");
            Assert.Equal(-2f, ground.position.y);
            Assert.True(level.movingGround.GetComponent<BoxCollider2D>().enabled);
            // A second up trigger after the ground has come back down leaves it at -2, so it no
            // longer rises.
            Run("send Level SensorMovingGroundUpTouched\nwait 1");
            Assert.Equal(-2f, ground.position.y);

            // The camel rests as its standby object, runs, and ends as its finish object.
            MovingObstacle camel = level.obstacleCamel;
            Assert.True(camel.standbyOtherObject.activeSelf && !camel.obstacleObject.gameObject.activeSelf);
            // With no spin, it turns toward its finish object's angle as it goes along its path.
            camel.finishOtherObject.transform.eulerAngles = new Vector3(0, 0, 90);
            Run("send obstacleCamel SensorTriggered\nsend Level SensorRemovedPlatformTouched\nwait 1");
            Assert.True(camel.obstacleObject.gameObject.activeSelf && !camel.standbyOtherObject.activeSelf);
            // Between 30 and 60 degrees after 1 s, which is partway toward the 90 degrees set
            // above.
            Assert.InRange(camel.obstacleObject.transform.eulerAngles.z, 30f, 60f);
            Run("wait 7.1");
            Assert.True(camel.finishOtherObject.activeSelf && !camel.obstacleObject.gameObject.activeSelf);
            Assert.Equal(52f, camel.finishOtherObject.transform.position.x, 3);
            Assert.False(level.platformCamel.platform.activeSelf);
            Assert.Equal(-17f, level.removedPlatform.transform.localPosition.y, 3);
        }

        [Fact]
        public void Level2fWidensItsBoundsAndZoomsOut()
        {
            Level2f level = Open<Level2f>("SceneLevel2f");
            RIPCameraController camera = Find<RIPCameraController>("MainCamera");
            // The maximum zoom starts at 8.1. After the bound change and 13 s, the minimum zoom is
            // 16.2 (twice that) and the player walks at speed 4.
            Assert.Equal(8.1f, camera.MaximumZoom);
            Run("send Level SensorChangeLevelBoundTouched\nwait 13");
            Assert.Same(level.levelBound1, RIPLevelManager.InstanceRIP.levelBounds);
            Assert.Equal(4f, Find<TimmyCharacter>("Player").DefaultBehaviorParameters.MovementSpeed);
            Assert.Equal(16.2f, camera.MinimumZoom, 3);
        }

        [Fact]
        public void TheMapIsInMapMode()
        {
            // Pause is pressed on the map to show it has no effect: the time scale stays at 1.
            Run("load SceneMap\nwait 1\npress Pause\nwait 0.5");
            Assert.True(RIPInputManager.Instance.isMap);
            Assert.False(RIPGameManager.InstanceRIP.canBePaused);
            Assert.True(RIPGameManager.InstanceRIP.canSelectLevel);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}

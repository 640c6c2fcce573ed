/*
 * Checks obstacles in levels 1a and 1b: a falling lamp, a hidden printer, a moving cable and an
 * extra mover built during the test. Obstacle<T> finds an obstacle by its id behind the Obstacle_
 * prefix. Each test fires sensors and touches objects to kill the player, then waits and presses
 * Jump to respawn and checks the obstacles went back to their start state.
 */
using Example;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The obstacles of a level: falling, hidden and moving ones, blood splats, reset on respawn.</summary>
    public class ObstacleTests : GameTest
    {
        static T Obstacle<T>(string id) where T : Obstacle
        {
            return Find<T>("Obstacle_" + id);
        }

        static CharacterBehavior Player
        {
            get { return PersistentSingleton<GameManager>.Instance.Player; }
        }

        [Fact]
        public void FallingAndHiddenObstaclesStartOnceSplatAndResetOnRespawn()
        {
            Run("load SceneLevel1a\nwait 0.2");
            FallingObstacle lamp = Obstacle<FallingObstacle>("lamp");
            HiddenObstacle printer = Obstacle<HiddenObstacle>("printer");
            GameObject lampObject = lamp.obstacleObject.gameObject;
            Assert.Equal(4f, lampObject.transform.position.y);

            // The first trigger leaves the lamp at height 4; only the second drops it to 0, hides
            // it, shows the fallen object and emits 80 particles.
            Run("send Obstacle_lamp SensorTriggered\nwait 0.4");
            Assert.Equal(4f, lampObject.transform.position.y);
            Run("send Obstacle_lamp SensorTriggered\nwait 0.4");
            Assert.Equal(0f, lampObject.transform.position.y);
            Assert.False(lampObject.activeSelf);
            Assert.True(lamp.fallenObject.activeSelf);
            Assert.Equal(80, lamp.particles[0].particleCount);

            // Before its sensor fires, the printer has no active object to touch.
            Assert.Contains("no active object", Run("touch Obstacle_printer/object"));
            Run("send Obstacle_printer SensorTriggered\ntouch Obstacle_printer/object");
            Assert.True(((TimmyCharacter)Player).isKilled);
            // The splat is the first child of the printer's object and sits at the player's
            // position.
            Transform splat = printer.obstacleObject.transform.GetChild(0);
            Assert.StartsWith("BloodSplat", splat.name);
            Assert.Equal(Player.transform.position, splat.position);

            // Jump 2.5 seconds after the death respawns the player, and the lamp, printer and
            // splat are back in their start state.
            Run("wait 2.5\npress Jump");
            Assert.True(lampObject.activeSelf);
            Assert.Equal(4f, lampObject.transform.position.y);
            Assert.False(lamp.fallenObject.activeSelf);
            Assert.False(lamp.isTriggered);
            Assert.False(printer.obstacleObject.gameObject.activeSelf);
            Assert.False(splat.gameObject.activeSelf);
        }

        [Fact]
        public void MovingObstaclesEndAsTheirFinishTypeSays()
        {
            Run("load SceneLevel1b\nwait 0.2");
            MovingObstacle cable = Obstacle<MovingObstacle>("cable");
            // The cable has no path of its own.
            Assert.Null(cable.path);

            // Another mover of the level's data, built as the example builds obstacles, along a
            // path that stays.
            SceneBuilder b = new SceneBuilder();
            b.host = host;
            // The flyer reuses the cable's obstacle data, is set to Stay, and gets a three-point
            // path: origin, (3,4), then (3,0).
            MovingObstacle flyer = (MovingObstacle)Levels.Obstacle(b, null, cable.obstacleData, "flyer");
            flyer.finishType = MovingObstacle.FinishType.Stay;
            flyer.speed = 5;
            flyer.path = b.Add<ObstaclePath>(b.Make("path", flyer.gameObject));
            foreach (Vector3 point in new Vector3[] { new Vector3(0, 0, 0), new Vector3(3, 4, 0), new Vector3(3, 0, 0) })
            {
                b.Make("point", flyer.path.gameObject).transform.position = point;
            }
            // Activate runs only after all three path points exist.
            b.Activate();

            Run("wait 0.1\nsend Obstacle_cable SensorTriggered\nwait 0.5");
            float x = cable.obstacleObject.transform.position.x;
            // The cable moves along x only, between 3 and 9, then hides itself, and touching it
            // afterwards causes no death.
            Assert.True(x > 3f && x < 9f);
            Assert.Equal(0f, cable.obstacleObject.transform.position.y);
            Run("wait 1.2");
            Assert.True(cable.isFinished);
            Assert.Equal(9f, cable.obstacleObject.transform.position.x, 3);
            Assert.False(cable.obstacleObject.gameObject.activeSelf);
            cable.ObjectTouched(Player);
            Assert.Equal(0, Globals.numDeath);

            Run("send flyer SensorTriggered\nwait 0.5");
            Vector3 position = flyer.obstacleObject.transform.position;
            Assert.True(position.x > 0f && position.x < 3f);
            // On the first leg from (0,0) to (3,4), y is 4/3 of x; with Stay the flyer ends on the
            // last point and still kills on touch.
            Assert.Equal(position.x * 4f / 3f, position.y, 3);
            Run("wait 1.5");
            Assert.True(flyer.isFinished);
            Assert.Equal(new Vector3(3, 0, 0), flyer.obstacleObject.transform.position);
            Run("touch flyer/object");
            Assert.Equal(1, Globals.numDeath);

            // After respawn the cable is unfinished, active and back at x 3.
            Run("wait 2.5\npress Jump");
            Assert.False(cable.isFinished);
            Assert.True(cable.obstacleObject.gameObject.activeSelf);
            Assert.Equal(3f, cable.obstacleObject.transform.position.x);
        }
    }
}

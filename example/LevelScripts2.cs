/*
 * Builds the second stage's level objects. Each builder casts rig.level to its level type and
 * assigns what it builds, while Bounds, Mover and Points are shared helpers. Bounds wraps
 * Levels.Bounds and turns the result off, so extra limits start inactive. Mover builds a
 * MovingObstacle with a collider child and a path of point children, hidden before and after its
 * run unless a builder changes those types. Several builders take their obstacle from
 * b.level.obstacles[0], which throws if that level's obstacle list is empty.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What the second stage's level scripts hold beyond the generic filler: other bounds authored
    /// inactive, the moving obstacles with their paths, the worms' heads and tails, the glider's
    /// path, the snake's planks, platforms and projectile point, the mummy's animator, cutscenes.
    /// </summary>
    public static partial class LevelScripts
    {
        public static void Level2a(SceneBuilder b, LevelRig rig)
        {
            Level2a level = (Level2a)rig.level;
            level.grimReaper = Child(b, level.gameObject, "grimReaper", 0, 0.5f, false, typeof(SpriteRenderer));
            // Three lines make the exchange run left, right, left.
            level.cutSceneGrim = Cut(b, level.gameObject, "cutSceneGrim", true, "Who are you?", "Your guide, for now.", "Guide to where?");
        }

        public static void Level2b(SceneBuilder b, LevelRig rig)
        {
            Level2b level = (Level2b)rig.level;
            ObstacleData worm = b.level.obstacles[0];
            // Keeps the rig's existing bounds as the first set; the second covers x -30 to 240 and
            // y -30 to 80, and starts inactive.
            level.levelBound0 = rig.manager.levelBounds;
            level.levelBound1 = Bounds(b, rig, "LevelBounds1", -30, 240, -30, 80);

            // The worms cross their ground (y 5) from below and from above; the ground shows while
            // the body between head and tail spans it.
            level.wormUp = Mover(b, "wormUp", worm, 4, new Vector3(30, -6, 0), new Vector3(30, 16, 0));
            level.wormUpHead = b.Make("head", level.wormUp.obstacleObject.gameObject);
            level.wormUpHead.transform.localPosition = new Vector3(0, 1.5f, 0);
            level.wormUpTail = b.Make("tail", level.wormUp.obstacleObject.gameObject);
            level.wormUpTail.transform.localPosition = new Vector3(0, -1.5f, 0);
            // Each worm's ground collider is placed on that worm's column at y 5 and starts
            // inactive.
            level.wormUpGround = Child(b, level.gameObject, "wormUpGround", 30, 5, false, typeof(BoxCollider2D));

            level.wormDown = Mover(b, "wormDown", worm, 4, new Vector3(50, 16, 0), new Vector3(50, -6, 0));
            level.wormDownHead = b.Make("head", level.wormDown.obstacleObject.gameObject);
            level.wormDownHead.transform.localPosition = new Vector3(0, -1.5f, 0);
            level.wormDownTail = b.Make("tail", level.wormDown.obstacleObject.gameObject);
            level.wormDownTail.transform.localPosition = new Vector3(0, 1.5f, 0);
            level.wormDownGround = Child(b, level.gameObject, "wormDownGround", 50, 5, false, typeof(BoxCollider2D));

            // The glider and its path are scene roots, not children of the level object.
            GameObject path = b.Make("gliderPath", (Transform)null);
            PathDefinition definition = b.Add<PathDefinition>(path);
            // The glider follows three points, from (60, 4) down to (64, 3) and then level to (70,
            // 3).
            definition.Points = Points(b, path, new Vector3(60, 4, 0), new Vector3(64, 3, 0), new Vector3(70, 3, 0));
            level.glider = b.Add<RIPPathFollow>(b.Make("glider", (Transform)null));
            level.glider.Path = definition;
            level.glider.Speed = 4;
        }

        public static void Level2c(SceneBuilder b, LevelRig rig)
        {
            Level2c level = (Level2c)rig.level;
            ObstacleData grinder = b.level.obstacles[0];
            // Each pair stands 4 apart: the a grinder rises from y 0 to 4, and the b grinder comes
            // down from 4 to 0.
            level.grind0a = Mover(b, "grind0a", grinder, 4, new Vector3(20, 0, 0), new Vector3(20, 4, 0));
            level.grind0b = Mover(b, "grind0b", grinder, 4, new Vector3(24, 4, 0), new Vector3(24, 0, 0));
            level.grind1a = Mover(b, "grind1a", grinder, 4, new Vector3(40, 0, 0), new Vector3(40, 4, 0));
            level.grind1b = Mover(b, "grind1b", grinder, 4, new Vector3(44, 4, 0), new Vector3(44, 0, 0));
            foreach (MovingObstacle grind in new MovingObstacle[] { level.grind0a, level.grind0b, level.grind1a, level.grind1b })
            {
                // These override Mover's Hidden defaults, so the grinders are visible before
                // moving and remain where they finish.
                grind.standbyType = MovingObstacle.StandbyType.Normal;
                grind.finishType = MovingObstacle.FinishType.Stay;
            }
            // Each b grinder starts once its a grinder has finished.
            level.grind0b.prequisiteFinishedObstacles.Add(level.grind0a);
            level.grind1b.prequisiteFinishedObstacles.Add(level.grind1a);
            // The trap collider starts inactive at x 30, between the two grinder pairs.
            level.trap = Child(b, level.gameObject, "trap", 30, 0, false, typeof(BoxCollider2D));
            level.grimReaper = Child(b, level.gameObject, "grimReaper", 0, 0.5f, false, typeof(SpriteRenderer));
            // The level reads the animator from under the mummy in its Awake.
            level.oldManMummy = Child(b, level.gameObject, "oldManMummy", 60, 0, true);
            // The Animator is on the "body" child, not on the mummy object itself.
            b.Make("body", level.oldManMummy, typeof(Animator));
            level.cutSceneOldMan = Cut(b, level.gameObject, "cutSceneOldMan", true, "Hello?", "Who wakes me?", "Just passing by.");
            level.cutSceneOldMan2 = Cut(b, level.gameObject, "cutSceneOldMan2", true, "You are a mummy!", "And you are late.");
            level.cutSceneGrim = Cut(b, level.gameObject, "cutSceneGrim", true, "You again.", "Keep going, Timmy.");
        }

        public static void Level2d(SceneBuilder b, LevelRig rig)
        {
            Level2d level = (Level2d)rig.level;
            // Both extra bounds start inactive; the second reaches further right (80) and higher
            // (40) than the first (40 and 30).
            level.levelBound1 = Bounds(b, rig, "LevelBounds1", -10, 40, -10, 30);
            level.levelBound2 = Bounds(b, rig, "LevelBounds2", -10, 80, -10, 40);
            level.cutSceneOldMan = Cut(b, level.gameObject, "cutSceneOldMan", true, "The snakes are gone.", "A gate opens for the brave.");

            // The snakes spit from their "projectile" point, each from its side of the bridge.
            level.snakePrefab = b.Add<Animator>(b.Prefab("snakePrefab"));
            // The prefab's projectile point sits 2 units above the snake.
            b.Make("projectile", level.snakePrefab.gameObject).transform.localPosition = new Vector3(0, 2, 0);
            level.snakeLeftContainer = b.Make("snakeLeftContainer", (Transform)null);
            // The two containers sit at x -4 and 23, on either side of the plank row at height 8.
            level.snakeLeftContainer.transform.position = new Vector3(-4, 8, 0);
            level.snakeRightContainer = b.Make("snakeRightContainer", (Transform)null);
            level.snakeRightContainer.transform.position = new Vector3(23, 8, 0);
            level.projectilesContainer = b.Make("projectiles", (Transform)null).transform;

            // Fourteen planks at the bridge's height, alternately dark and light.
            GameObject bridge = b.Make("bridge", (Transform)null);
            // Places planks every 1.5 units, from plank0 at x 0 to plank13 at x 19.5, all at y 5.
            // They are appended to the level's existing list.
            for (int i = 0; i < 14; i++)
            {
                GameObject plank = b.Make("plank" + i, bridge, typeof(BoxCollider2D));
                plank.transform.position = new Vector3(i * 1.5f, 5, 0);
                level.bridges.Add(plank);
            }

            GameObject platforms = b.Make("platforms", (Transform)null);
            // Builds a staircase of eleven platforms, 2 right and 1 up each: platform0 is at (30,
            // 2) and platform10 at (50, 12). Each has an inner "platform" collider child.
            for (int i = 0; i < 11; i++)
            {
                GameObject go = b.Make("platform" + i, platforms);
                go.transform.position = new Vector3(30 + i * 2, 2 + i, 0);
                RythmicPlatform platform = b.Add<RythmicPlatform>(go);
                platform.platform = b.Make("platform", go, typeof(BoxCollider2D));
                level.platforms.Add(platform);
            }
        }

        public static void Level2e(SceneBuilder b, LevelRig rig)
        {
            Level2e level = (Level2e)rig.level;
            level.levelBound1 = Bounds(b, rig, "LevelBounds1", -10, 60, -10, 30);
            level.levelBound2 = Bounds(b, rig, "LevelBounds2", -10, 120, -10, 30);
            level.movingGround = b.Make("movingGround", (Transform)null, typeof(BoxCollider2D));
            level.movingGround.transform.position = new Vector3(20, -2, 0);
            // The camel runs at speed 6 from x 40 to x 52.
            level.obstacleCamel = Mover(b, "obstacleCamel", b.level.obstacles[0], 6, new Vector3(40, 0, 0), new Vector3(52, 0, 0));
            // The camel rests as another object until it runs, and ends as another one.
            level.obstacleCamel.standbyType = MovingObstacle.StandbyType.OtherObject;
            level.obstacleCamel.finishType = MovingObstacle.FinishType.OtherObject;
            level.obstacleCamel.standbyOtherObject = Child(b, level.obstacleCamel.gameObject, "camelResting", 40, 0, true, typeof(SpriteRenderer));
            level.obstacleCamel.finishOtherObject = Child(b, level.obstacleCamel.gameObject, "camelArrived", 52, 0, false, typeof(SpriteRenderer));
            level.platformCamel = b.Add<RythmicPlatform>(b.Make("platformCamel", (Transform)null));
            // The camel platform stands at x 46, midway along the camel's run.
            level.platformCamel.transform.position = new Vector3(46, 2, 0);
            level.platformCamel.platform = b.Make("platform", level.platformCamel.gameObject, typeof(BoxCollider2D));
            level.removedPlatform = b.Make("removedPlatform", level.gameObject, typeof(BoxCollider2D));
            // These two are placed locally, relative to the level object, unlike the world-placed
            // objects around them.
            level.removedPlatform.transform.localPosition = new Vector3(60, 3, 0);
            level.removedGround = b.Make("removedGround", level.gameObject, typeof(BoxCollider2D));
            level.removedGround.transform.localPosition = new Vector3(64, 0, 0);
        }

        public static void Level2f(SceneBuilder b, LevelRig rig)
        {
            ((Level2f)rig.level).levelBound1 = Bounds(b, rig, "LevelBounds1", -20, 200, -20, 60);
        }

        public static void Level2f2(SceneBuilder b, LevelRig rig)
        {
            Level2f2 level = (Level2f2)rig.level;
            level.levelBound1 = Bounds(b, rig, "LevelBounds1", -20, 200, -20, 60);
            level.grimReaper = Child(b, level.gameObject, "grimReaper", 0, 0.5f, false, typeof(SpriteRenderer));
            level.warpPortal = Child(b, level.gameObject, "warpPortal", 0, 0.5f, false, typeof(SpriteRenderer));
            level.cutSceneGrim = Cut(b, level.gameObject, "cutSceneGrim", true, "Is this the end?", "Only of the museum.", "Step through.");
        }

        /// <summary>Other bounds of the level, off until the level switches to them; the box matches the limits.</summary>
        static LevelLimits Bounds(SceneBuilder b, LevelRig rig, string name, float left, float right, float bottom, float top)
        {
            // The box is built by Levels.Bounds with the same limits and is then deactivated, even
            // if a level uses it right away.
            LevelLimits limits = Levels.Bounds(b, rig.level.gameObject, name, left, right, bottom, top);
            limits.gameObject.SetActive(false);
            return limits;
        }

        /// <summary>A moving obstacle of the level's data that moves along points, hidden before and after.</summary>
        static MovingObstacle Mover(SceneBuilder b, string name, ObstacleData data, float speed, params Vector3[] points)
        {
            // The obstacle is a scene root. Its collider child "object" and its "path" child with
            // point children hang below it.
            MovingObstacle obstacle = b.Add<MovingObstacle>(b.Make(name, (Transform)null));
            obstacle.obstacleData = data;
            obstacle.obstacleObject = b.Add<ObstacleObject>(b.Make("object", obstacle.gameObject, typeof(BoxCollider2D)));
            obstacle.speed = speed;
            // Hidden both before and after is the default; Level2c and Level2e change it
            // afterwards.
            obstacle.standbyType = MovingObstacle.StandbyType.Hidden;
            obstacle.finishType = MovingObstacle.FinishType.Hidden;
            obstacle.path = b.Add<ObstaclePath>(b.Make("path", obstacle.gameObject));
            // The returned array is not needed here; the points only have to exist as children of
            // the path.
            Points(b, obstacle.path.gameObject, points);
            return obstacle;
        }

        /// <summary>
        /// Creates one child per position, named point0, point1 and so on, in world space. They are
        /// returned in the same order as the positions, and no positions gives an empty array.
        /// </summary>
        static Transform[] Points(SceneBuilder b, GameObject parent, params Vector3[] positions)
        {
            List<Transform> points = new List<Transform>();
            for (int i = 0; i < positions.Length; i++)
            {
                Transform point = b.Make("point" + i, parent).transform;
                point.position = positions[i];
                points.Add(point);
            }
            return points.ToArray();
        }
    }
}

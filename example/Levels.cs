using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    /// <summary>The objects every level scene shares.</summary>
    public class LevelRig
    {
        public Level level;
        public RIPLevelManager manager;
        public TimmyCharacter player;
        public RIPCameraController camera;
    }

    /// <summary>
    /// The level scenes: the shared rig (camera, level and its manager, checkpoints, player, HUD),
    /// the level's obstacles and mementos from its data, footstep surfaces, then what each level's
    /// script looks up.
    /// </summary>
    public static class Levels
    {
        public static void Build(SceneBuilder b, Host host, LevelData data)
        {
            Type type = typeof(Level).Assembly.GetType(data.sceneName.Substring("Scene".Length));
            b.level = data;
            LevelRig rig = Rig(b, host, type, data);
            GameObject obstacles = b.Make("Obstacles", (Transform)null);
            for (int i = 0; i < data.obstacles.Count; i++)
            {
                Obstacle(b, obstacles, data.obstacles[i], "Obstacle_" + data.obstacles[i].id).transform.position = new Vector3(3 + 10 * i, 0, 0);
            }
            GameObject mementos = b.Make("Mementos", (Transform)null);
            for (int i = 0; i < data.mementos.Count; i++)
            {
                GameObject go = b.Make("Memento_" + data.mementos[i].id, mementos, typeof(Memento), typeof(BoxCollider2D));
                go.transform.position = new Vector3(5 + 10 * i, 0, 0);
                go.GetComponent<Memento>().memento = data.mementos[i];
            }
            LevelScripts.Build(b, rig, data);
        }

        public static LevelRig Rig(SceneBuilder b, Host host, Type levelType, LevelData data)
        {
            LevelRig rig = new LevelRig();
            GameObject cameraGo = b.Make("MainCamera", (Transform)null, typeof(Camera), typeof(RIPCameraController), typeof(BloomAndFlares));
            cameraGo.tag = "MainCamera";
            rig.camera = cameraGo.GetComponent<RIPCameraController>();
            // The fade cover, clear until the level is left.
            rig.camera.blocker = b.Make("blocker", cameraGo, typeof(SpriteRenderer));
            rig.camera.blocker.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

            GameObject bounds = Bounds(b, null, "LevelBounds", -20, 200, -20, 60).gameObject;
            bounds.tag = "LevelBounds";

            // As the scenes hold them: the player and the HUD wake before the level, whose manager
            // looks them up, and the manager starts before the level's script.
            GameObject playerGo = b.Make("Player", (Transform)null, typeof(TimmyCharacter), typeof(CorgiController), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(RIPPlayerBounds));
            playerGo.tag = "Player";
            rig.player = playerGo.GetComponent<TimmyCharacter>();

            b.Make("GUI", (Transform)null, typeof(RIPGUIManager));

            List<RIPCheckPoint> checkpoints = new List<RIPCheckPoint>();
            for (int i = 0; i < 3; i++)
            {
                GameObject checkpoint = b.Make("Checkpoint" + i, (Transform)null, typeof(RIPCheckPoint), typeof(BoxCollider2D));
                checkpoint.transform.position = new Vector3(i * 10, 0, 0);
                checkpoints.Add(checkpoint.GetComponent<RIPCheckPoint>());
            }

            GameObject levelGo = b.Make("Level", (Transform)null);
            rig.manager = b.Add<RIPLevelManager>(levelGo);
            rig.manager.levelBounds = bounds.GetComponent<LevelLimits>();
            rig.manager.RIPCheckpoints = checkpoints;
            rig.level = (Level)b.Add(levelGo, levelType);
            rig.level.levelData = data;

            // Plain ground leaves no print: its effectPrefab stays empty.
            rig.level.footStepDefault = b.Make("FootStepPlain", levelGo).AddComponent<FootStep>();
            FootSurface(b, "SurfaceSand", typeof(FootStepSand));
            FootSurface(b, "SurfaceWater", typeof(FootStepWater));
            FootSurface(b, "SurfaceDesert", typeof(FootStepDesert));
            return rig;
        }

        /// <summary>Level bounds: the limits, and the box the player's bounds read, matching them.</summary>
        public static LevelLimits Bounds(SceneBuilder b, GameObject parent, string name, float left, float right, float bottom, float top)
        {
            GameObject go = b.Make(name, parent, typeof(BoxCollider2D));
            go.transform.position = new Vector3((left + right) / 2, (bottom + top) / 2, 0);
            go.GetComponent<BoxCollider2D>().size = new Vector2(right - left, top - bottom);
            LevelLimits limits = b.Add<LevelLimits>(go);
            limits.LeftLimit = left;
            limits.RightLimit = right;
            limits.BottomLimit = bottom;
            limits.TopLimit = top;
            return limits;
        }

        /// <summary>A ground surface whose footstep leaves the given effect.</summary>
        static void FootSurface(SceneBuilder b, string name, Type effect)
        {
            GameObject surface = b.Make(name, (Transform)null, typeof(FootStepEffector), typeof(BoxCollider2D));
            GameObject prefab = b.Prefab(name + "EffectPrefab", effect);
            b.Make("particles", prefab, typeof(ParticleSystem));
            FootStep footStep = b.Add<FootStep>(b.Make("footStep", surface));
            footStep.effectPrefab = prefab;
            surface.GetComponent<FootStepEffector>().footStep = footStep;
        }

        /// <summary>
        /// An obstacle of the data's kind, with its harmful object as a child: a hidden one shows
        /// that object when triggered; a falling one drops it 4 units onto its fallen object after
        /// half a second; a moving one, filled on its own so that its path stays empty, carries it
        /// straight 6 units to the right.
        /// </summary>
        public static Obstacle Obstacle(SceneBuilder b, GameObject parent, ObstacleData data, string name)
        {
            SceneBuilder own = data.kind == ObstacleData.Kind.Flying ? new SceneBuilder() : b;
            own.host = b.host;
            own.level = b.level;
            GameObject go = b.Make(name, parent);
            Obstacle obstacle = (Obstacle)own.Add(go, KindType(data.kind));
            obstacle.obstacleData = data;
            obstacle.obstacleObject = (ObstacleObject)own.Add(own.Make("object", go), typeof(ObstacleObject));
            own.Add(obstacle.obstacleObject.gameObject, typeof(BoxCollider2D));
            if (obstacle is HiddenObstacle)
            {
                ((HiddenObstacle)obstacle).hiddenObject = obstacle.obstacleObject.gameObject;
            }
            else if (obstacle is FallingObstacle)
            {
                FallingObstacle falling = (FallingObstacle)obstacle;
                obstacle.obstacleObject.transform.localPosition = new Vector3(0, 4, 0);
                falling.fallenObject = own.Make("fallen_object", go);
                own.Make("particles", go, typeof(ParticleSystem));
                falling.delayBeforeFalling = 0.5f;
            }
            else if (obstacle is MovingObstacle)
            {
                MovingObstacle moving = (MovingObstacle)obstacle;
                moving.destination = own.Make("destination", go).transform;
                moving.destination.localPosition = new Vector3(6, 0, 0);
                moving.speed = 4;
                own.FillPending();
                UnityEngine.Object.Destroy(moving.path.gameObject);
                moving.path = null;
            }
            return obstacle;
        }

        /// <summary>Blood splats where the player touches the obstacle's harmful object, and stays on it.</summary>
        public static void BloodSplat(SceneBuilder b, ObstacleObject obstacleObject)
        {
            if (obstacleObject.bloodSplat == null)
            {
                obstacleObject.bloodSplat = b.Add<ObstacleBloodSplatBehaviour>(obstacleObject.gameObject);
                obstacleObject.bloodSplat.parent = obstacleObject.transform;
            }
        }

        /// <summary>The memento growl's panels: the count and its clock hand, then the "obtained" label (off until then).</summary>
        public static void GrowlMementoPanels(SceneBuilder b, GrowlMemento growl)
        {
            growl.textTimer.transform.SetParent(growl.panelTimer.transform, false);
            growl.clockHand.transform.SetParent(growl.panelTimer.transform, false);
            if (growl.panelObtained.GetComponentInChildren<TextMesh>() == null)
            {
                b.Add<TextMesh>(b.Make("label", growl.panelObtained)).text = "Obtained!";
            }
            growl.panelObtained.SetActive(false);
        }

        /// <summary>The obstacle component for a kind of obstacle data.</summary>
        public static Type KindType(ObstacleData.Kind kind)
        {
            switch (kind)
            {
                case ObstacleData.Kind.Hidden:
                    return typeof(HiddenObstacle);
                case ObstacleData.Kind.Falling:
                    return typeof(FallingObstacle);
                case ObstacleData.Kind.Flying:
                    return typeof(MovingObstacle);
                default:
                    return typeof(Obstacle);
            }
        }
    }
}

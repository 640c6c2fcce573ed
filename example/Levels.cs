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
            foreach (ObstacleData obstacle in data.obstacles)
            {
                Obstacle(b, obstacles, obstacle, "Obstacle_" + obstacle.id);
            }
            GameObject mementos = b.Make("Mementos", (Transform)null);
            for (int i = 0; i < data.mementos.Count; i++)
            {
                GameObject go = b.Make("Memento_" + data.mementos[i].id, mementos, typeof(Memento), typeof(BoxCollider2D));
                go.transform.position = new Vector3(5 + 10 * i, 0, 0);
                go.GetComponent<Memento>().memento = data.mementos[i];
            }
        }

        public static LevelRig Rig(SceneBuilder b, Host host, Type levelType, LevelData data)
        {
            LevelRig rig = new LevelRig();
            GameObject cameraGo = b.Make("MainCamera", (Transform)null, typeof(Camera), typeof(RIPCameraController), typeof(BloomAndFlares));
            cameraGo.tag = "MainCamera";
            rig.camera = cameraGo.GetComponent<RIPCameraController>();

            GameObject bounds = b.Make("LevelBounds", (Transform)null, typeof(LevelLimits));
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

            rig.level.footStepDefault = b.Add<FootStep>(b.Make("FootStepPlain", levelGo));
            FootSurface(b, "SurfaceSand", typeof(FootStepSand));
            FootSurface(b, "SurfaceWater", typeof(FootStepWater));
            FootSurface(b, "SurfaceDesert", typeof(FootStepDesert));
            return rig;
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

        /// <summary>An obstacle of the data's kind, with its harmful object as a child.</summary>
        public static Obstacle Obstacle(SceneBuilder b, GameObject parent, ObstacleData data, string name)
        {
            GameObject go = b.Make(name, parent);
            Obstacle obstacle = (Obstacle)b.Add(go, KindType(data.kind));
            obstacle.obstacleData = data;
            obstacle.obstacleObject = (ObstacleObject)b.Add(b.Make("object", go), typeof(ObstacleObject));
            b.Add(obstacle.obstacleObject.gameObject, typeof(BoxCollider2D));
            return obstacle;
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

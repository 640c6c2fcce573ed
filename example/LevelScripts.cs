/*
 * Fills each level component's own fields beyond the shared rig. Build dispatches on the scene
 * name to one builder per level; a scene name with no case gets nothing here. Each builder casts
 * rig.level to its level type, so pairing a scene name with a different component throws
 * InvalidCastException. Child, Cut and Lift create the positioned objects, cutscenes with
 * alternating dialogue lines, and animator-driven lifts that the builders assign to level fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What each level's scene holds for its own script beyond the shared rig: the objects its
    /// fields name (placed, and authored inactive where the scene hides them), its lists, its
    /// animated parts and its cutscenes with their lines. Fields left out here are filled by the
    /// generic filler.
    /// </summary>
    public static partial class LevelScripts
    {
        /// <summary>Calls the builder of the level scene's own objects, if it has one.</summary>
        public static void Build(SceneBuilder b, LevelRig rig, LevelData data)
        {
            switch (data.sceneName)
            {
                case "SceneLevel1a":
                    Level1a(b, rig);
                    break;
                case "SceneLevel1b":
                    Level1b(b, rig);
                    break;
                case "SceneLevel1c":
                    Level1c(b, rig);
                    break;
                case "SceneLevel1d":
                    Level1d(b, rig);
                    break;
                case "SceneLevel2a":
                    Level2a(b, rig);
                    break;
                case "SceneLevel2b":
                    Level2b(b, rig);
                    break;
                case "SceneLevel2c":
                    Level2c(b, rig);
                    break;
                case "SceneLevel2d":
                    Level2d(b, rig);
                    break;
                case "SceneLevel2e":
                    Level2e(b, rig);
                    break;
                case "SceneLevel2f":
                    Level2f(b, rig);
                    break;
                case "SceneLevel2f2":
                    Level2f2(b, rig);
                    break;
            }
        }

        /// <summary>A child of parent at a world position, active or authored inactive.</summary>
        public static GameObject Child(SceneBuilder b, GameObject parent, string name, float x, float y, bool active, params Type[] components)
        {
            // The position is set after parenting and in world space, so the parent's own offset
            // does not move the child.
            GameObject go = b.Make(name, parent, components);
            go.transform.position = new Vector3(x, y, 0);
            // An object deactivated here keeps its components and only stops being active in the
            // hierarchy.
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// A cutscene and its dialogue: the lines alternate from the left box (Timmy) to the right
        /// one (the other speaker), starting on the left.
        /// </summary>
        public static CutScene Cut(SceneBuilder b, GameObject parent, string name, bool skippable, params string[] lines)
        {
            GameObject go = b.Make(name, parent);
            CutScene cutScene = b.Add<CutScene>(go);
            Dialogue dialogue = b.Add<Dialogue>(b.Make("dialogue", go));
            dialogue.isSkippable = skippable;
            // Every cutscene wraps its text at 30.
            dialogue.wrapTextLength = 30;
            dialogue.dialogues = new List<DialogueItem>();
            for (int i = 0; i < lines.Length; i++)
            {
                DialogueItem item = new DialogueItem();
                item.text = lines[i];
                // Even indexes go left and odd ones right, so three lines run left, right, left.
                // Passing no lines gives an empty list.
                item.direction = i % 2 == 0 ? Dialogue.Direction.Left : Dialogue.Direction.Right;
                dialogue.dialogues.Add(item);
            }
            cutScene.dialogue = dialogue;
            return cutScene;
        }

        /// <summary>A lift whose doors are driven by an animator.</summary>
        public static LiftZombie Lift(SceneBuilder b, GameObject parent, string name, float x)
        {
            // Lifts always stand at height 0; only x varies.
            GameObject go = Child(b, parent, name, x, 0, true, typeof(Animator));
            LiftZombie lift = b.Add<LiftZombie>(go);
            // The Animator added through Child is reused as the lift's animator, not created
            // again.
            lift.animator = go.GetComponent<Animator>();
            return lift;
        }

        static void Level1a(SceneBuilder b, LevelRig rig)
        {
            Level1a level = (Level1a)rig.level;
            GameObject go = level.gameObject;
            // Sound effects are given by name strings, not clips.
            level.SFXEarthquake = "ambience_earthquake";
            // The helicopter and the reaper start inactive, placed where the level later shows
            // them.
            level.helicopter = Child(b, go, "helicopter", 60, 6, false, typeof(SpriteRenderer));
            level.grimReaper = Child(b, go, "grimReaper", 0, 0.5f, false, typeof(SpriteRenderer));
            level.liftZombro = Lift(b, go, "liftZombro", 40);
            level.cutSceneDoubleJump = Cut(b, go, "cutSceneDoubleJump", true,
                "Who are you?", "Someone who keeps an eye on you. Take this.");
            level.cutSceneDoubleJump2 = Cut(b, go, "cutSceneDoubleJump2", true,
                "I feel lighter.", "Jump, and jump again before you land.");
            // The one cutscene that cannot be skipped.
            level.cutSceneZombro = Cut(b, go, "cutSceneZombro", false,
                "Morning!", "Braaains... and coffee.");
        }

        static void Level1b(SceneBuilder b, LevelRig rig)
        {
            Level1b level = (Level1b)rig.level;
            GameObject go = level.gameObject;
            level.block = Child(b, go, "block", 0, 0, true, typeof(SpriteRenderer));
            // The note stays active under the level object and carries only a TextMesh.
            level.controlNote = Child(b, go, "controlNote", 0, -3, true);
            b.Add<TextMesh>(level.controlNote).text = "Left / Right: steer the fall";
        }

        static void Level1c(SceneBuilder b, LevelRig rig)
        {
            Level1c level = (Level1c)rig.level;
            GameObject go = level.gameObject;
            // Both bongo objects start inactive with their own animators, the team 4 units behind
            // the lead.
            level.bongoLead = Child(b, go, "bongoLead", -6, 0, false, typeof(SpriteRenderer), typeof(Animator));
            level.bongoTeam = Child(b, go, "bongoTeam", -10, 0, false, typeof(SpriteRenderer), typeof(Animator));
            level.liftZombro = Lift(b, go, "liftZombro", 50);
            level.cutSceneZombro = Cut(b, go, "cutSceneZombro", true,
                "You again?", "Same lift, same shift.");
        }

        static void Level1d(SceneBuilder b, LevelRig rig)
        {
            Level1d level = (Level1d)rig.level;
            GameObject go = level.gameObject;
            ObstacleData pipe = null;
            // If several entries are Falling, the last one wins; if there are none, pipe stays
            // null.
            foreach (ObstacleData data in rig.level.levelData.obstacles)
            {
                if (data.kind == ObstacleData.Kind.Falling)
                {
                    pipe = data;
                }
            }
            // A row of pipes, one every 2 units, that fall as soon as the level drops them.
            GameObject pipes = Child(b, go, "fallingPipes", 0, 0, true);
            level.fallingPipes = new List<FallingObstacle>();
            // Builds five pipes at x 20, 22, 24, 26 and 28. The first four, pipe0 to pipe3, go
            // into the list; the fifth, lastPipe, is kept in its own field. The cast throws if the
            // built obstacle is not a FallingObstacle.
            for (int i = 0; i <= 4; i++)
            {
                FallingObstacle obstacle = (FallingObstacle)Levels.Obstacle(b, pipes, pipe, i < 4 ? "pipe" + i : "lastPipe");
                obstacle.transform.position = new Vector3(20 + 2 * i, 0, 0);
                obstacle.delayBeforeFalling = 0;
                if (i < 4)
                {
                    level.fallingPipes.Add(obstacle);
                }
                else
                {
                    level.lastFallingPipes = obstacle;
                }
            }
            // The dust sits at x 24, the middle of the pipe row.
            level.fallingPipesDust = b.Add<ParticleSystem>(Child(b, go, "fallingPipesDust", 24, 0, true));

            // The boss stands 12 units right of the player's start, at the height its charges keep.
            level.boss = Child(b, go, "boss", 12, 0.95f, true, typeof(SpriteRenderer), typeof(Animator), typeof(BossMinotaur));
            // The human form starts active beside the boss. The evolving sprite and its effect
            // start inactive at the same spot.
            level.bossHuman = Child(b, go, "bossHuman", 12, 0.95f, true, typeof(SpriteRenderer));
            level.bossEvolving = Child(b, go, "bossEvolving", 12, 0.95f, false, typeof(SpriteRenderer));
            level.bossEvolvingEffect = Child(b, go, "bossEvolvingEffect", 12, 0.95f, false, typeof(ParticleSystem));
            level.bossRuins = b.Add<AnimationOnce>(Child(b, go, "bossRuins", 0, 0, true, typeof(SpriteRenderer)));
            level.bossBound = Child(b, go, "bossBound", 0, 0, false, typeof(BoxCollider2D));
            // The left and right bound colliders and their gate sprites share x -10 and 25, and
            // all start inactive.
            level.bossBoundLeft = Child(b, go, "bossBoundLeft", -10, 0, false, typeof(BoxCollider2D));
            level.bossBoundRight = Child(b, go, "bossBoundRight", 25, 0, false, typeof(BoxCollider2D));
            level.bossGateLeft = Child(b, go, "bossGateLeft", -10, 0, false, typeof(SpriteRenderer));
            level.bossGateRight = Child(b, go, "bossGateRight", 25, 0, false, typeof(SpriteRenderer));
            level.bossFireForeground = Child(b, go, "bossFireForeground", 7, 0, false, typeof(SpriteRenderer));
            level.bossFireBackground = Child(b, go, "bossFireBackground", 7, 0, false, typeof(SpriteRenderer));
            // AudioClip.Create takes a length in samples: 44100 * 2 mono samples at 44100 Hz is 2
            // seconds, and the clip below is 30 seconds.
            level.bgmBossPreAudio = AudioClip.Create("bgm_boss_pre", 44100 * 2, 1, 44100, false);
            level.bgmBossAudio = AudioClip.Create("bgm_boss", 44100 * 30, 1, 44100, false);
            level.SFXBossEvolve = "sfx_boss_evolve";
            level.SFXBossStrike = "sfx_boss_strike";

            level.grimReaper = Child(b, go, "grimReaper", 0, 0.5f, false, typeof(SpriteRenderer));
            level.warpPortal = Child(b, go, "warpPortal", 0, 0.5f, false, typeof(SpriteRenderer));
            level.cutSceneBoss = Cut(b, go, "cutSceneBoss", true,
                "Sir, about my raise...", "RAISE? I will raise you... to the ceiling!");
            level.cutSceneGrim = Cut(b, go, "cutSceneGrim", true,
                "Is it over?", "This floor is. Step through; the museum awaits.");
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The lift scene, the cinematic of the scene it leads to, and the stage map's background.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The lift: its animator, the fade cover, the skip note (a text sorted over the pictures),
        /// and its cutscene, whose first two lines play over one picture and the last over another.
        /// </summary>
        static void Lift(SceneBuilder b)
        {
            GameObject root = b.Make("SceneLift", (Transform)null);
            SceneLift lift = b.Add<SceneLift>(root);
            lift.liftAnimator = b.Add<Animator>(b.Make("lift", root));
            lift.blocker = b.Make("blocker", root, typeof(SpriteRenderer));
            lift.controlNoteSkip = b.Make("controlNoteSkip", root, typeof(MeshRenderer));
            b.Add<TextMesh>(lift.controlNoteSkip).text = "Select: skip";
            SortingLayerHelper sorting = b.Add<SortingLayerHelper>(lift.controlNoteSkip);
            sorting.sortingLayer = "GUI";
            sorting.orderInLayer = 10;
            lift.cutScene = LevelScripts.Cut(b, root, "cutScene", true, "Going up?", "Braaains... I mean, yes.", "Top floor. Mind the gap.");
            CinematicScene inside = b.Add<CinematicScene>(b.Make("sceneInside", root, typeof(SpriteRenderer)));
            CinematicScene top = b.Add<CinematicScene>(b.Make("sceneTopFloor", root, typeof(SpriteRenderer)));
            List<DialogueItem> lines = lift.cutScene.dialogue.dialogues;
            lines[0].scene = inside;
            lines[1].scene = inside;
            lines[2].scene = top;
        }

        /// <summary>The scene after the lift: a cinematic of three slides, the middle one cut to the next without a fade.</summary>
        static void PreLevel(SceneBuilder b)
        {
            GameObject root = b.Make("PreLevel", (Transform)null);
            Cinematic cinematic = b.Add<Cinematic>(root);
            cinematic.blocker = b.Make("blocker", root, typeof(SpriteRenderer));
            cinematic.scenes = new List<Cinematic.CinematicScene>();
            string[] texts = { "The lift opens.", "A new floor.", "A new day." };
            for (int i = 0; i < texts.Length; i++)
            {
                Cinematic.CinematicScene slide = new Cinematic.CinematicScene();
                slide.scene = b.Make("slide" + i, root, typeof(CinematicScene));
                b.Add<TextMesh>(slide.scene).text = texts[i];
                slide.duration = 2f;
                slide.isCrossFadeToNext = i != 1;
                cinematic.scenes.Add(slide);
            }
        }

        /// <summary>The map's background: shapes that fade and drift, each animated out of step.</summary>
        static void MapBackground(SceneBuilder b)
        {
            GameObject go = b.Make("background", (Transform)null);
            AbstractBackground background = b.Add<AbstractBackground>(go);
            background.objects = new List<AbstractBackground.AbstractBackgroundObject>();
            for (int i = 0; i < 3; i++)
            {
                AbstractBackground.AbstractBackgroundObject shape = new AbstractBackground.AbstractBackgroundObject();
                shape.obj = b.Make("shape" + i, go, typeof(SpriteRenderer), typeof(Animator), typeof(RandomAnimation));
                background.objects.Add(shape);
            }
        }
    }
}

/*
 * Drives whole scenes through Run scripts of load, wait, send and press steps, then checks state
 * between them: a level cutscene with dialogue and skipping, a cutscene that cannot be skipped,
 * timed talk balloons and marks, a slide cinematic, and the lift scene's timed cutscene and exit.
 * Waits add up, so each check holds at the sum of the waits run since the last load. The timings
 * asserted here are tied to the durations set in those scenes. Listener is added at run time to
 * count activations and the cinematic's completion message.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 13, cutscenes and talk, and job 16, the lift scene.</summary>
    public class CutSceneTests : GameTest
    {
        /// <summary>Counts a scene object's activations and the cinematic's report.</summary>
        public class Listener : MonoBehaviour
        {
            /// <summary>
            /// Raised by Unity's OnEnable and by a CinematicOnComplete message sent to the object
            /// it sits on.
            /// </summary>
            public int enables, completions;
            void OnEnable() { enables++; }
            void CinematicOnComplete() { completions++; }
        }

        static RIPGUIGame Hud
        {
            // Read through the manager on each use rather than kept in a field.
            get { return RIPGUIManager.Instance.GUI; }
        }

        [Fact]
        public void LevelCutSceneGoesCinematicJumpCompletesThenAdvancesSelectSkipsOnlySkippable()
        {
            Run("load SceneLevel2a\nwait 4");
            RIPCameraController camera = Find<RIPCameraController>("MainCamera");
            CutScene grim = Find<Level2a>("Level").cutSceneGrim;
            Dialogue dialogue = grim.dialogue;
            Assert.False(camera.isCinematicMode);

            Run("send Level SensorCutSceneGrimTriggered\nwait 1");
            Assert.False(GameManager.Instance.CanMove);
            Assert.True(camera.isCinematicMode);
            // One second after the trigger the top-left HUD sits at x = -3 and the skip note is
            // still hidden; it only shows a second later.
            Assert.Equal(-3f, Hud.topLeft.transform.localPosition.x, 3);
            Assert.False(Hud.controlNoteSkip.activeSelf);

            Run("wait 1");
            Assert.True(Hud.controlNoteSkip.activeSelf);
            Assert.Equal(dialogue.dialogues[0].text, dialogue.dialogueUI.text.text);
            Assert.True(dialogue.dialogueUI.dialogBoxLeft.activeSelf);
            // The first Jump does not yet bring the second line; the second Jump does, in the
            // right-hand box.
            Run("press Jump");
            Assert.NotEqual(dialogue.dialogues[1].text, dialogue.dialogueUI.text.text);
            Run("press Jump");
            Assert.Equal(dialogue.dialogues[1].text, dialogue.dialogueUI.text.text);
            Assert.True(dialogue.dialogueUI.dialogBoxRight.activeSelf);

            // Select skips a skippable one; with no stop handler, the cutscene itself.
            Run("press Select\nwait 0.1");
            Assert.True(grim.isCompleted);
            Assert.False(dialogue.gameObject.activeSelf);
            Assert.True(Data.GetMemo("level2a").isUnlocked);
            Assert.True(GameManager.Instance.CanMove);
            Assert.False(camera.isCinematicMode);
            Assert.False(Hud.controlNoteSkip.activeSelf);
            // At 0.9 s after the skip (0.1 + 0.8) the HUD is back at x = 0.
            Run("wait 0.8");
            Assert.Equal(0f, Hud.topLeft.transform.localPosition.x, 3);

            // Level1a's zombie cutscene cannot be skipped: no skip note, and Select opens nothing.
            Run("load SceneLevel1a\nwait 0.5\nsend Level SensorZombroTriggered\nwait 2.5\npress Select\nwait 0.1");
            Assert.True(Find<CutScene>("cutSceneZombro").isActive);
            Assert.False(Hud.controlNoteSkip.activeSelf);
            Assert.False(RIPGUIManager.Instance.screenData.isShown);
            // The cutscene manager's stop call also reports false here.
            Assert.False(PersistentHumbleSingleton<RIPCutSceneManager>.Instance.CallOnCutSceneStop());
        }

        [Fact]
        public void BalloonLineLastsItsTimeAfterThePopInAndMarksPlayOnTheirOwn()
        {
            Run("load SceneLevel2a\nwait 4");
            CharacterDialogue talk = CharacterDialogue.Instance;
            // The balloon is hidden at 0.2 s and shown at 0.3 s, so it pops in between the two. It
            // is still up at 1.2 s and gone at 1.3 s, one second after the 0.3 s check.
            talk.Play("Where am I now?", 1f);
            Run("wait 0.2");
            Assert.False(talk.balloon.gameObject.activeSelf);
            Run("wait 0.1");
            Assert.True(talk.balloon.gameObject.activeSelf);
            Assert.Equal("Where am I now?", talk.balloon.text.text);
            Run("wait 0.9");
            Assert.True(talk.balloon.gameObject.activeSelf);
            Run("wait 0.1");
            Assert.False(talk.balloon.gameObject.activeSelf);

            // A mark goes on playing when the next line comes, and hides after its own time.
            talk.Play(new string[] { CharacterDialogue.MARK_CONFUSED, "Hm?" }, new float[] { 0.1f, 2f });
            // At 0.5 s the mark shows alongside the balloon, though its own time is 0.1 s; by 1.5
            // s it is hidden.
            Run("wait 0.5");
            Assert.True(talk.expressionConfused.visual.activeSelf);
            Assert.True(talk.balloon.gameObject.activeSelf);
            Run("wait 1");
            Assert.False(talk.expressionConfused.visual.activeSelf);
        }

        [Fact]
        public void CinematicPlaysItsSlidesInOrderCrossFadingAndReportsUpward()
        {
            Run("load ScenePreLevel");
            Cinematic cinematic = Find<Cinematic>("PreLevel");
            Listener listener = cinematic.gameObject.AddComponent<Listener>();
            SpriteRenderer blocker = cinematic.blocker.GetComponent<SpriteRenderer>();
            // Gives one digit per slide, 1 when active, then "covered" when the blocker's alpha is
            // above 0.5. For example "010 clear" means only the second slide shows, with no cover.
            System.Func<string> shown = () =>
            {
                string slides = string.Empty;
                foreach (Cinematic.CinematicScene slide in cinematic.scenes)
                {
                    slides += slide.scene.activeSelf ? "1" : "0";
                }
                return slides + (blocker.color.a > 0.5f ? " covered" : " clear");
            };
            // Each slide fades in and out; the middle one cuts to the last without a fade.
            string[] expected = { "100 clear", "100 covered", "010 clear", "001 clear", "001 covered" };
            // These checks fall at 1, 2.5, 4, 5.5 and 8 s after load, and the completion count
            // must stay 0 until the last of them.
            float[] waits = { 1, 1.5f, 1.5f, 1.5f, 2.5f };
            for (int i = 0; i < waits.Length; i++)
            {
                Run("wait " + waits[i]);
                Assert.Equal(expected[i], shown());
                Assert.Equal(i == 4 ? 1 : 0, listener.completions);
            }
            Assert.False(cinematic.isPlaying);
        }

        [Fact]
        public void LiftFadesInPlaysItsCutSceneAfterFiveSecondsThenLeavesForThePreLevel()
        {
            Run("load SceneLift\nwait 1");
            SceneLift lift = Find<SceneLift>("SceneLift");
            Dialogue dialogue = lift.cutScene.dialogue;
            Listener inside = dialogue.dialogues[0].scene.gameObject.AddComponent<Listener>();
            GameObject top = dialogue.dialogues[2].scene.gameObject;
            Assert.Equal(0f, lift.blocker.GetComponent<SpriteRenderer>().color.a);
            Assert.Equal("GUI", lift.controlNoteSkip.GetComponent<MeshRenderer>().sortingLayerName);
            Run("wait 3.9");
            // At 4.9 s after load neither the cutscene nor the skip note has started. At 5.1 s the
            // cutscene, its skip note and the first picture are all on.
            Assert.False(lift.cutScene.isActive || lift.controlNoteSkip.activeSelf);

            Run("wait 0.2");
            Assert.True(lift.cutScene.isActive && lift.controlNoteSkip.activeSelf && inside.gameObject.activeSelf);
            // The second line keeps the same picture on, the third changes it.
            Run("wait 1\npress Jump\nwait 1");
            Assert.Equal(dialogue.dialogues[1].text, dialogue.dialogueUI.text.text);
            Assert.True(inside.gameObject.activeSelf);
            // Still one enable: the second line left the first picture on rather than switching it
            // off and on again.
            Assert.Equal(1, inside.enables);
            Run("press Jump");
            Assert.False(inside.gameObject.activeSelf);
            Assert.True(top.activeSelf);

            Run("press Select");
            Assert.True(lift.cutScene.isCompleted);
            Assert.True(lift.liftAnimator.GetBool("is_exit"));
            // No scene change comes in the 4 s after Select, and one comes within the next 0.4 s.
            Assert.DoesNotContain("[scene]", Run("wait 4"));
            // The cover fades back in before the scene changes.
            Assert.True(lift.blocker.GetComponent<SpriteRenderer>().color.a > 0.5f);
            Assert.Contains("[scene] ScenePreLevel", Run("wait 0.4"));
        }
    }
}

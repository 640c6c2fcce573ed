/*
 * Loads scenes and plays them through command scripts given to Run, then checks how their visual
 * parts behave over time. It covers footstep effects that follow the surface the player touches,
 * pooled effects that emit, fade and deactivate, bobbing map stages and drifting background
 * shapes, the boss health bar's animations, and a glider path with a level bound. Each test first
 * loads a scene and waits briefly so that the objects it finds exist. The checks rest on timing
 * windows, so changing an animation's duration can break them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 17, footsteps, and job 19, the scenes' moving, fading and sorting parts.</summary>
    public class VisualTests : GameTest
    {
        /// <summary>
        /// The character is fetched on each access, so it always belongs to the scene that is
        /// currently loaded.
        /// </summary>
        static TimmyCharacter Player
        {
            get { return GameManager.Instance.Player.GetComponent<TimmyCharacter>(); }
        }

        /// <summary>One step: walks for a frame, then stands.</summary>
        void Step()
        {
            // The horizontal axis is held for 0.02 seconds and then released, and the second wait
            // lets the stop register, so each call makes exactly one step.
            Run("axis Horizontal 1\nwait 0.02\naxis Horizontal 0\nwait 0.02");
        }

        [Fact]
        public void SurfaceSetsTheStepWhoseEffectEmitsFadesAndReturnsToThePool()
        {
            Run("load SceneLevel1a\nwait 0.3\ntouch SurfaceSand");
            // Touching sand hands the player the effector's own footStep instance; Assert.Same
            // checks the reference, not an equal copy.
            Assert.Same(Find<FootStepEffector>("SurfaceSand").footStep, Player.footStep);
            Step();
            FootStepSand[] effects = Object.FindObjectsOfType<FootStepSand>();
            Assert.Single(effects);
            ParticleSystem particles = effects[0].GetComponentInChildren<ParticleSystem>();
            // The range allows the number of emitted particles to vary between runs.
            Assert.InRange(particles.particleCount, 5, 11);
            Run("wait 1.5");
            // After 1.5 seconds the effect has deactivated itself, which is how it goes back to
            // the pool.
            Assert.False(effects[0].gameObject.activeSelf);
            // The next step reuses it: it emits again and goes back again.
            int count = particles.particleCount;
            Step();
            Assert.True(effects[0].gameObject.activeSelf && particles.particleCount >= count + 5);

            Run("leave SurfaceSand\nwait 1.5");
            Assert.False(effects[0].gameObject.activeSelf);
            // Leaving the sand restores the Level's default footstep.
            Assert.Same(Find<Level>("Level").footStepDefault, Player.footStep);
            // Plain ground leaves nothing while walking.
            Run("axis Horizontal 1\nwait 1\naxis Horizontal 0");
            Assert.Empty(Object.FindObjectsOfType<FootStepEffect>());
            // With the default footstep, walking for a second creates no effect component and no
            // effectPrefab clone.
            Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "effectPrefab(Clone)");

            // The desert shows one of its prints, which fades out before it goes back.
            Run("touch SurfaceDesert");
            Step();
            FootStepDesert desert = Object.FindObjectOfType<FootStepDesert>();
            // Exactly one of the desert prints is active after a step.
            Assert.Single(desert.objects.FindAll(o => o.activeSelf));
            GameObject print = desert.objects.Find(o => o.activeSelf);
            Run("wait 1.4");
            // The print keeps full alpha at 1.4 seconds and is almost transparent by 2.0 seconds;
            // the desert object deactivates only after that, by 2.3 seconds.
            Assert.Equal(1f, print.GetComponent<SpriteRenderer>().color.a);
            Run("wait 0.6");
            Assert.True(print.GetComponent<SpriteRenderer>().color.a < 0.1f);
            Assert.True(desert.gameObject.activeSelf);
            Run("wait 0.3");
            Assert.False(desert.gameObject.activeSelf);
        }

        [Fact]
        public void MapStagesBobAndTheBackgroundDriftsFadesAndAnimatesOutOfStep()
        {
            Run("load SceneMap\nwait 0.1");
            Transform stage = Find<SceneMapStage>("Stage0").transform;
            AbstractBackground background = Find<AbstractBackground>("background");
            Animator[] animators = background.GetComponentsInChildren<Animator>();
            // The two animators run at different normalized times, so they are out of step.
            Assert.NotEqual(animators[0].GetCurrentAnimatorStateInfo(0).normalizedTime, animators[1].GetCurrentAnimatorStateInfo(0).normalizedTime);

            Transform shape = background.objects[0].obj.transform;
            SpriteRenderer renderer = background.objects[0].obj.GetComponent<SpriteRenderer>();
            Vector3 start = shape.position;
            float minY = stage.position.y, maxY = minY, minA = renderer.color.a, maxA = minA;
            // Forty samples, 0.2 seconds apart, cover 8 seconds and record the lowest and highest
            // stage height and shape alpha.
            for (int i = 0; i < 40; i++)
            {
                Run("wait 0.2");
                minY = Mathf.Min(minY, stage.position.y);
                maxY = Mathf.Max(maxY, stage.position.y);
                minA = Mathf.Min(minA, renderer.color.a);
                maxA = Mathf.Max(maxA, renderer.color.a);
                // The drifting shape must stay within one unit of the origin on both axes.
                Assert.InRange(shape.position.x, -1f, 1f);
                Assert.InRange(shape.position.y, -1f, 1f);
            }
            // Placed at y 2, the stage bobs within 0.3 of it.
            Assert.True(minY >= 1.7f && maxY <= 2.3f && maxY - minY > 0.05f);
            // The alpha must stay between 0.3 and 1 and still change by more than 0.05.
            Assert.True(minA >= 0.3f && maxA <= 1f && maxA - minA > 0.05f);
            Assert.NotEqual(start, shape.position);
        }

        [Fact]
        public async Task ABackgroundShapeWithEqualAlphaLimitsLeavesTheGameRunning()
        {
            Run("load SceneMap\nwait 0.1");
            GameObject still = new GameObject("still", typeof(SpriteRenderer));
            AbstractBackground background = still.AddComponent<AbstractBackground>();
            AbstractBackground.AbstractBackgroundObject shape = new AbstractBackground.AbstractBackgroundObject();
            shape.obj = still;
            // Equal limits leave no alpha range, and the test expects the alpha to hold at 0.5.
            shape.alphaMin = shape.alphaMax = 0.5f;
            background.objects = new List<AbstractBackground.AbstractBackgroundObject> { shape };
            // Run goes to another thread so that a hang shows up as the 10-second delay winning
            // WhenAny, instead of blocking the test.
            Task run = Task.Run(() => Run("wait 0.5"));
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000)));
            Assert.Equal(0.5f, still.GetComponent<SpriteRenderer>().color.a);
        }

        [Fact]
        public void BossBarFillsRedUpAndDrainsWhiteDown()
        {
            Run("load SceneLevel1d\nwait 0.1");
            HealthBarBoss bar = RIPGUIManager.Instance.GUI.healthBar;
            // The hidden bar sits at y -2; after Show it must reach y 0 within half a second.
            Assert.Equal(-2f, bar.transform.localPosition.y);
            bar.Show(true);
            bar.SetValue(0, false);
            // After a snap to empty and an animated rise to full, the white bar jumps to 1 at
            // once, while the red bar is about halfway at 0.5 seconds and full by 1.1 seconds.
            bar.SetValue(1, true);
            Run("wait 0.5");
            Assert.Equal(0f, bar.transform.localPosition.y, 3);
            Assert.Equal(1f, bar.whiteBar.transform.localScale.x);
            Assert.InRange(bar.redBar.transform.localScale.x, 0.4f, 0.6f);
            Run("wait 0.6");
            Assert.Equal(1f, bar.redBar.transform.localScale.x);

            // On the drop to half, the red bar snaps down, while the white bar drains from 1 to
            // between 0.7 and 0.8 at 0.3 seconds and reaches 0.5 by 0.8 seconds.
            bar.SetValue(0.5f, true);
            Run("wait 0.3");
            Assert.Equal(0.5f, bar.redBar.transform.localScale.x);
            Assert.InRange(bar.whiteBar.transform.localScale.x, 0.7f, 0.8f);
            Run("wait 0.5");
            Assert.Equal(0.5f, bar.whiteBar.transform.localScale.x);
        }

        [Fact]
        public void GliderFliesItsPathOnceAndWiderBoundsHoldThePlayerAtOnce()
        {
            Run("load SceneLevel2b\nwait 0.3");
            Level2b level = Find<Level2b>("Level");
            Transform[] points = level.glider.Path.Points;
            Assert.Equal(points[0].position, level.glider.transform.position);
            // The glider starts at the first path point and finishes within 4 seconds; half a
            // second later it is within 0.1 of the last point.
            Run("send Level GliderTriggered\nwait 4");
            Assert.True(level.glider.isFinished);
            Run("wait 0.5");
            Assert.True((level.glider.transform.position - points[points.Length - 1].position).magnitude < 0.1f);
            // Reset puts the glider back on the first point and clears isFinished.
            level.glider.Reset();
            Assert.Equal(points[0].position, level.glider.transform.position);
            Assert.False(level.glider.isFinished);

            // The player is placed 10 units past the right limit; the bound message must clamp
            // them to that limit at once and activate levelBound1.
            Player.transform.position = new Vector3(level.levelBound1.RightLimit + 10, 0, 0);
            Run("send Level SensorBoundTriggered");
            Assert.Equal(level.levelBound1.RightLimit, Player.transform.position.x, 3);
            Assert.True(level.levelBound1.gameObject.activeSelf);
        }
    }
}

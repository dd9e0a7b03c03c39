/*
 * Runs the effect scripts through simulated frames with EngineHost.Run, then checks the outcome.
 * Finished pooled particles should go back to their pool, unfinished ones should stay active, and
 * an unpooled one should be destroyed. A looping effect should stop itself along with its
 * translation, and rotators and movers should reach the pose their speed gives after one second.
 * Each test builds its objects in code, sets the scripts' public fields, runs a number of seconds,
 * then asserts.
 */
using TowerRunner;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The effect helpers, each on a GameObject of its own, run by the engine's frames.</summary>
    public class EffectTests : GameTest
    {
        /// <summary>
        /// Builds a particle tied to the given pool, set only to deactivate when done, and leaves
        /// it inactive so it starts out unused in the pool.
        /// </summary>
        private static GameObject Particle(float duration, TrivialObjectPool pool)
        {
            var go = new GameObject("Particle");
            var particle = go.AddComponent<ParticleSystem>();
            particle.duration = duration;
            go.AddComponent<PoolObject>().TrivialObjectPool = pool;
            var destruct = go.AddComponent<CFX_AutoDestructShuriken>();
            destruct.OnlyDeactivate = true;
            destruct.ps = particle;
            go.SetActive(false);
            return go;
        }

        [Fact]
        public void AutoDestructShuriken_returns_a_finished_pooled_particle_or_destroys_it()
        {
            var pool = new TrivialObjectPool();
            pool.Pooled = new[] { Particle(3, pool), Particle(0.6f, pool) };
            foreach (var particle in new[] { pool.Get<ParticleSystem>(), pool.Get<ParticleSystem>() })
            {
                particle.gameObject.SetActive(true);
                particle.Play();
            }

            // At 1.1 s the 0.6 s particle has finished and the 3 s one has not, so only Pooled[1]
            // should be inactive and be the one Get hands out next.
            EngineHost.Run(1.1f);
            Assert.True(pool.Pooled[0].activeSelf);
            Assert.False(pool.Pooled[1].activeSelf);
            Assert.Same(pool.Pooled[1], pool.Get<ParticleSystem>().gameObject);

            var destroyed = Particle(0.2f, null);
            destroyed.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = false;
            destroyed.SetActive(true);
            destroyed.GetComponent<ParticleSystem>().Play();
            // 0.6 s is three times the 0.2 s duration; with OnlyDeactivate off the object should
            // be gone, which the Object bool conversion reports as false.
            EngineHost.Run(0.6f);
            Assert.False(destroyed);
        }

        [Fact]
        public void AutoStopLoopedEffect_stops_the_effect_and_its_translation()
        {
            var go = new GameObject("Looped");
            var particle = go.AddComponent<ParticleSystem>();
            particle.loop = true;
            var translate = go.AddComponent<CFX_Demo_Translate>();
            go.AddComponent<CFX_AutoStopLoopedEffect>();
            particle.Play();

            // The two runs bracket the stop: the looping effect must still be alive at 2.4 s and
            // stopped by 2.6 s.
            EngineHost.Run(2.4f);
            Assert.True(particle.IsAlive());
            EngineHost.Run(0.2f);
            Assert.False(particle.IsAlive());
            Assert.False(translate.enabled);
        }

        [Fact]
        public void AutoRotate_and_RotateCamera_turn_at_their_speed()
        {
            var rotating = new GameObject("Rotating").AddComponent<CFX_AutoRotate>();
            rotating.rotation = new Vector3(0, 90, 0);
            var camera = new GameObject("Camera").AddComponent<CFX_Demo_RotateCamera>();
            camera.rotationCenter = new GameObject("Center").transform;
            camera.transform.position = new Vector3(1, 0, 0);
            camera.speed = 90;

            // At 90 degrees a second, one second is a quarter turn about y: forward (0,0,1) ends
            // at (1,0,0), and the camera at (1,0,0) circling a center at the origin ends at
            // (0,0,-1).
            EngineHost.Run(1);
            Assert.True((rotating.transform.rotation * Vector3.forward - Vector3.right).magnitude < 0.01f);
            Assert.True((camera.transform.position - new Vector3(0, 0, -1)).magnitude < 0.01f);

            // The flag is static and so shared by every test; it is set back before the assert so
            // a failure cannot leave it off.
            CFX_Demo_RotateCamera.rotating = false;
            EngineHost.Run(1);
            CFX_Demo_RotateCamera.rotating = true;
            Assert.True((camera.transform.position - new Vector3(0, 0, -1)).magnitude < 0.01f);
        }

        [Fact]
        public void Demo_helpers_aim_and_move_their_objects()
        {
            var aimed = new GameObject("Aimed").AddComponent<CFX_Demo_RandomDir>();
            // Equal min and max fix the random aim at 90 degrees about y, so the result can be
            // checked.
            aimed.min = aimed.max = new Vector3(0, 90, 0);
            var falling = new GameObject("Falling").AddComponent<CFX_Demo_RandomDirectionTranslate>();
            falling.axis = Vector3.zero;
            falling.baseDir = Vector3.right;
            falling.speed = 2;
            falling.gravity = true;
            var forward = new GameObject("Forward").AddComponent<CFX_Demo_Translate>();
            forward.rotation = Vector3.zero;
            forward.speed = 3;

            // After one second, Forward has moved 3 along +z, and Falling has moved 2 along x and
            // 9.81 down, checked within a looser 0.1.
            EngineHost.Run(1);
            Assert.True((aimed.transform.rotation * Vector3.forward - Vector3.right).magnitude < 0.01f);
            Assert.True((falling.transform.position - new Vector3(2, -9.81f, 0)).magnitude < 0.1f);
            Assert.True((forward.transform.position - new Vector3(0, 0, 3)).magnitude < 0.01f);
        }
    }
}

/*
 * Checks PoolManager's object pools and TimeManager's stack of time scale requests. Blanks turns a
 * new GameObject into a prefab and wraps it in a Pool entry, so a scene builder can hand
 * PoolManager its pools. The pool test takes objects out by activating them. The time tests add,
 * remove and replace scale requests and follow Time.timeScale after each step.
 */
using System.Collections.Generic;
using UnityEngine;
using ValnoVik;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the game rests on: the object pools and the time scale stack.
    /// </summary>
    public class GameRulesTests
    {
        /// <summary>A pool of blank objects, as the runner's pool manager holds them.</summary>
        static Pool Blanks(string name, int amount, bool willGrow)
        {
            GameObject blank = new GameObject(name);
            Driver.MakePrefab(blank);
            return new Pool { name = name, pooledObject = blank, poolAmount = amount, willGrow = willGrow };
        }

        [Fact]
        public void PoolHandsOutInactiveCopiesAndGrowsOnlyWhenAllowed()
        {
            Reset();
            // m_Pools is set on the new PoolManager through SceneKit.Set inside the builder, so
            // both pools exist before the scene's first frame.
            Driver.LoadScene("PoolTest", () => Host.SceneKit.Set(new GameObject("PoolManager").AddComponent<PoolManager>(),
                "m_Pools", new List<Pool> { Blanks("Water", 2, false), Blanks("Ice", 1, true) }));
            Pool pool = PoolManager.GetPoolByName("Water");

            Assert.Equal(2, pool.pooledObjects.Count);
            GameObject first = pool.GetPooledObject();
            Assert.False(first.activeSelf);
            Assert.Same(PoolManager.objectsCointainer, first.transform.parent);

            // An active object counts as taken, so after first is activated the next call returns
            // another copy. Once both of Water's two copies are active and willGrow is false, the
            // pool returns null and adds nothing.
            first.SetActive(true);
            GameObject second = pool.GetPooledObject();
            Assert.NotSame(first, second);

            second.SetActive(true);
            Assert.Null(pool.GetPooledObject());
            Assert.Equal(2, pool.pooledObjects.Count);

            // Ice holds one copy and may grow. With that copy active, the next request adds a
            // second, inactive object, and the count goes from 1 to 2.
            Pool growing = PoolManager.GetPoolByName("Ice");
            growing.GetPooledObject().SetActive(true);
            GameObject grown = growing.GetPooledObject();

            Assert.NotNull(grown);
            Assert.False(grown.activeSelf);
            Assert.Equal(2, growing.pooledObjects.Count);
        }

        [Fact]
        public void TimeScaleKeepsTheLatestRequest()
        {
            Reset();
            // The newest request wins: 0.5, then 0, then 2 gives 2. Removing 2 shows 0, removing 0
            // shows 0.5, and removing the last request falls back to 1.
            TimeManager.SetScale(0.5f);
            TimeManager.AddScale(0f);
            TimeManager.AddScale(2f);
            Assert.Equal(2f, Time.timeScale);

            TimeManager.RemoveScale(2f);
            Assert.Equal(0f, Time.timeScale);
            TimeManager.RemoveScale(0f);
            Assert.Equal(0.5f, Time.timeScale);
            TimeManager.RemoveScale(0.5f);
            Assert.Equal(1f, Time.timeScale);

            // SetScale drops the earlier requests.
            TimeManager.AddScale(0.25f);
            // SetScale drops the pending 0.25, so once its own 0.75 is removed the scale is 1, not
            // 0.25.
            TimeManager.SetScale(0.75f);
            TimeManager.RemoveScale(0.75f);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SceneChangeResetsTimeScale()
        {
            Reset();
            // Each scene gets its own TimeManager. Loading TimeB brings the scale from 0.3 back to
            // 1.
            Driver.LoadScene("TimeA", () => new GameObject("TimeManager").AddComponent<TimeManager>());
            TimeManager.SetScale(0.3f);

            Driver.LoadScene("TimeB", () => new GameObject("TimeManager").AddComponent<TimeManager>());
            Assert.Equal(1f, Time.timeScale);

            // The stack went with the scene: nothing earlier comes back.
            TimeManager.AddScale(0.5f);
            TimeManager.RemoveScale(0.5f);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}

using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ValnoVik;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the game rests on: the object pools and the time scale stack.
    /// </summary>
    public class GameRulesTests
    {
        static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(target, value);
        }

        /// <summary>
        /// A scene with one pool "Water" of blank objects, as the runner's pool manager holds them.
        /// </summary>
        static Pool LoadPoolScene(int amount, bool willGrow)
        {
            Driver.LoadScene("PoolTest", () =>
            {
                GameObject drop = new GameObject("Water");
                Driver.MakePrefab(drop);
                Pool pool = new Pool { name = "Water", pooledObject = drop, poolAmount = amount, willGrow = willGrow };
                PoolManager manager = new GameObject("PoolManager").AddComponent<PoolManager>();
                SetField(manager, "m_Pools", new List<Pool> { pool });
            });
            return PoolManager.GetPoolByName("Water");
        }

        [Fact]
        public void PoolHandsOutInactiveCopiesAndStopsWhenItMayNotGrow()
        {
            Driver.Reset();
            Pool pool = LoadPoolScene(2, false);

            Assert.Equal(2, pool.pooledObjects.Count);
            GameObject first = pool.GetPooledObject();
            Assert.False(first.activeSelf);
            Assert.Same(PoolManager.objectsCointainer, first.transform.parent);

            first.SetActive(true);
            GameObject second = pool.GetPooledObject();
            Assert.NotSame(first, second);

            second.SetActive(true);
            Assert.Null(pool.GetPooledObject());
            Assert.Equal(2, pool.pooledObjects.Count);
            Assert.Null(PoolManager.GetPoolByName("Lava"));
        }

        [Fact]
        public void PoolGrowsWhenAllowed()
        {
            Driver.Reset();
            Pool pool = LoadPoolScene(1, true);

            pool.GetPooledObject().SetActive(true);
            GameObject grown = pool.GetPooledObject();

            Assert.NotNull(grown);
            Assert.False(grown.activeSelf);
            Assert.Equal(2, pool.pooledObjects.Count);
        }

        [Fact]
        public void TimeScaleKeepsTheLatestRequest()
        {
            Driver.Reset();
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
            TimeManager.SetScale(0.75f);
            TimeManager.RemoveScale(0.75f);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SceneChangeResetsTimeScale()
        {
            Driver.Reset();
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

using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// Remembers which CellSpawner placed this object so a spawner can tell its own objects apart.
    /// </summary>
    internal class SpawnerObject : MonoBehaviour
    {
        private CellSpawner m_TempSpawner;
        protected CellSpawner tempSpawner => m_TempSpawner;

        public void SetSpawner(CellSpawner cellSpawner)
        {
            m_TempSpawner = cellSpawner;
        }
        
        /// <summary>
        /// A null argument matches an object that has no spawner set.
        /// </summary>
        public bool IsCurrentSpawner(CellSpawner cellSpawner)
        {
            return cellSpawner == m_TempSpawner;
        }
    }
}

/*
 * Base for spawned hazards that records the CellSpawner owning each instance, so that a spawner
 * can check by reference whether an object belongs to it.
 */
using UnityEngine;

namespace ValnoVik
{
    internal class SpawnerObject : MonoBehaviour
    {
        private CellSpawner m_Spawner;
        protected CellSpawner spawner => m_Spawner;

        public void SetSpawner(CellSpawner cellSpawner)
        {
            m_Spawner = cellSpawner;
        }
        
        public bool IsCurrentSpawner(CellSpawner cellSpawner)
        {
            return cellSpawner == m_Spawner;
        }
    }
}

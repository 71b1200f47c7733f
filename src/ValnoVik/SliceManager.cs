/*
 * Runs a slicing minigame in which objects are launched from a fixed pool on a timer. A trigger
 * follows the pointer and cuts only while the pointer moves fast enough. Each cut whose x lies
 * between the two border transforms counts towards a goal, and every second counted cut fades in
 * one more sprite of m_SlicedObjecs. The 36th counted cut stops spawning, drops all live objects
 * and loads the next scene two seconds later. Init must be called first, since Update returns
 * while m_IsActive is false.
 */
using UnityEngine;

namespace ValnoVik
{
    using OBTAVEL;
    using OBTAVEL.Audio;
    using DG.Tweening;

    internal sealed class SliceManager : MonoBehaviour
    {
        // CONSTANTS:

        private const int MIN_SLICE_DISTANCE = 75;
        private const float RANDOM_X_RANGE = 4f;
        /// <summary>
        /// Counts only cuts made between the borders; reaching this number ends the game.
        /// </summary>
        private const int REQUIRED_SLICE_COUNT = 36;


        // PRIVATE MEMBERS:

        private bool m_IsActive;

        [SerializeField] private Transform m_LeftBorder;
        [SerializeField] private Transform m_RightBorder;

        [SerializeField] private SliceTrigger m_SliceTrail;

        [Header("Spawner")]
        [SerializeField] private int m_SpawnBoost = 3;
        [SerializeField] private float m_SpawnCooldown;

        /// <summary>
        /// Starting far in the past makes the first active Update spawn at once, whatever the
        /// cooldown.
        /// </summary>
        private float m_SpawnTime = -999f;

        [Header("Objects")]
        [SerializeField] private SpriteRenderer[] m_SlicedObjecs;

        [Header("Slice Objects")]
        [SerializeField] private SliceObject[] m_SliceObjects;

        private int m_SlicedObjectsCount;
        private Vector3 m_LastMousePosition;

        /// <summary>
        /// One of these skin names is picked at random for each spawned object.
        /// </summary>
        [SerializeField] private string[] m_AllowedSkins;


        // PUBLIC METHODS:

        public void Init()
        {
            for (int i = 0; i < m_SliceObjects.Length; i++)
            {
                m_SliceObjects[i].Init();
            }

            m_IsActive = true;
            m_SpawnTime = -999f;
            m_SlicedObjectsCount = 0;

            m_SliceTrail.Init(this);
        }

        public void HideSlices()
        {
            for (int i = 0; i < m_SlicedObjecs.Length; i++)
            {
                // Alpha 0 hides each sprite; AdjustSliceCount later tweens it to white, which
                // brings alpha back to 1.
                m_SlicedObjecs[i].color = new Color(255f, 255f, 255f, 0f);
            }
        }

        public void Stop()
        {
            m_IsActive = false;
            m_SliceTrail.isActive = false;

            for (int i = 0; i < m_SliceObjects.Length; i++)
            {
                // Only objects still in flight are told to fall; pooled ones stay disabled.
                if (m_SliceObjects[i].gameObject.activeSelf == true)
                    m_SliceObjects[i].Fall();
            }
        }

        public void AdjustSliceCount()
        {
            // The check uses the count before it is incremented, so cuts 1, 3, 5 and so on reveal
            // sprites 0, 1, 2 and so on. For example, the fifth cut sees count 4 and reveals index
            // 2. Counts 0 to 34 cover indices 0 to 17, so 18 sprites are needed.
            if (m_SlicedObjectsCount % 2 == 0 && m_SlicedObjectsCount != REQUIRED_SLICE_COUNT)
            {
                m_SlicedObjecs[m_SlicedObjectsCount / 2].DOColor(Color.white, 1f);
            }

            m_SlicedObjectsCount++;

            if (m_SlicedObjectsCount == REQUIRED_SLICE_COUNT)
            {
                Stop();
                Won();
            }
        }

        public void Won()
        {
            DOVirtual.DelayedCall(2, () =>
            {
                SceneLoader.SwitchToScene(Scenes.GameVolcanoExtinguish);
                AudioControllerBase.Release(true);
            });
        }

        // UNITY MESSAGES:

        private void Update()
        {
            if (m_IsActive == false)
                return;

            if (Input.GetMouseButton(0))
            {
                // Vector3.back is (0, 0, -1), so subtracting it moves the trail one unit along +z
                // from the converted point.
                m_SliceTrail.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Vector3.back;

                // This is the squared distance in screen pixels since the last frame, so 75 means
                // about 8.7 pixels per frame. Slower drags leave the trail unable to cut.
                if ((Input.mousePosition - m_LastMousePosition).sqrMagnitude > MIN_SLICE_DISTANCE)
                {
                    m_SliceTrail.isActive = true;
                }
                else
                {
                    m_SliceTrail.isActive = false;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                m_SliceTrail.isActive = false;
            }

            SpawnerUpdate();

            // Recorded on every frame, even with no button held, so the first frame of a new press
            // is measured from where the pointer last was.
            m_LastMousePosition = Input.mousePosition;
        }

        public bool IsUnderPot(float positionX)
        {
            // Both bounds are strict, so an x exactly on a border is not under the pot.
            if (m_LeftBorder.position.x < positionX)
            {
                if (m_RightBorder.position.x > positionX)
                {
                    return true;
                }
            }
            return false;
        }

        // PRIVATE METHODS:

        private void SpawnerUpdate()
        {
            // Spawns once at least m_SpawnCooldown seconds have passed since the last spawn; a
            // cooldown of 0 spawns every frame.
            if (Time.time - m_SpawnCooldown >= m_SpawnTime)
            {
                SpawnObject();
            }
        }

        private void SpawnObject()
        {
            // The int Random.Range excludes its upper bound, so the default boost of 3 yields 1 to
            // 3 objects.
            int spawnCount = Random.Range(1, m_SpawnBoost + 1);

            for (int i = 0; i < spawnCount; i++)
            {
                SliceObject sliceObject = GetSliceObject();
                // When no pooled object is free, that spawn is skipped, but the spawn time below
                // is still reset.
                if (sliceObject != null)
                {
                    int randomSign = CustomExtensions.SetRandomSign(1);

                    // Speed and start x take opposite signs from the same randomSign, so an object
                    // starting on one side moves towards the other. The small negative z per index
                    // gives each object in a batch its own depth.
                    sliceObject.SpawnObject(Random.Range(2.5f, 5.5f),
                        randomSign * Random.Range(4f, 8f),
                        -(randomSign * Random.Range(GetScreen.right, GetScreen.right + 2f)),
                        Utils.GetRandomElement(m_AllowedSkins),
                        -0.0001f * i);
                }
            }

            m_SpawnTime = Time.time;
        }

        private SliceObject GetSliceObject()
        {
            for (int i = 0; i < m_SliceObjects.Length; i++)
            {
                if (m_SliceObjects[i].gameObject.activeSelf == false)
                {
                    return m_SliceObjects[i];
                }
            }
            return null;
        }
    }
}

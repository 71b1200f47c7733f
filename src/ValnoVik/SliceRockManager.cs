/*
 * Runs a slicing mini-game. Holding the mouse button moves a trigger object under the cursor, and
 * the trigger is armed only while the cursor moves fast enough; pooled rocks are spawned on a
 * fixed cooldown. The trigger reports each cut, and cuts that land between two border transforms
 * count toward 36: every second count reveals a sliced sprite, and each count fills a bar. At 36
 * the game stops and, after a delay, switches scene. Init must run first, because Update does
 * nothing until Init sets m_IsActive; Init also starts two looping conveyor sounds, which Stop
 * ends.
 */
#pragma warning disable 0649
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;

using DG.Tweening;

using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.SceneManagement;



namespace ValnoVik
{
    using UnityEngine.SceneManagement;

    sealed class SliceRockManager : MonoBehaviour
    {
        /// <summary>
        /// Compared against the squared screen-space mouse movement per frame, so 75 means the
        /// cursor must move more than about 8.7 pixels (the square root of 75) since the last
        /// frame.
        /// </summary>
        private const int MIN_SLICE_DISTANCE = 75; // Min distance between two cuts
        private const float RANDOM_X_RANGE = 4f;
        /// <summary>
        /// Number of under-pot cuts needed to win; also the divisor of the fill bar.
        /// </summary>
        private const int REQUIRED_SLICE_COUNT = 36;

        private bool m_IsActive;

        [SerializeField] private Transform m_LeftBorder;
        [SerializeField] private Transform m_RightBorder;

        [SerializeField] private SliceRockTrigger m_SliceTrail; // For slicing objects and cursor width1
        [SerializeField] private int m_SpawnBoost = 3; // for easiness

        [Header("Spawner")]
        [SerializeField] private float m_SpawnCooldown;
        [SerializeField] private Transform[] m_SpawnPoints;

        [Header("Objects")]
        [SerializeField] private SpriteRenderer[] m_SlicedObjecs;

        [Header("Slice Objects")]
        [SerializeField] private SliceRockObject[] m_SliceObjects;

        [SerializeField] private SkeletonAnimation[] m_Conveyers;

        PlayingSound m_ConveyerLeftSource;
        PlayingSound m_ConveyerRightSource;

        /// <summary>
        /// Starts far in the past so the first Update after Init spawns at once, whatever the
        /// cooldown is.
        /// </summary>
        float m_SpawnTime = -999f;

        int m_SlicedObjectsCount;

        /// <summary>
        /// Mouse position from the previous active frame, used to measure per-frame cursor
        /// movement.
        /// </summary>
        Vector3 m_LastMousePosition;
        [SerializeField] private string[] m_AllowedSkins;
        [SerializeField] private Scenes m_EndScene;
        [SerializeField] private Image m_FillImage;

        #region Methods

        public void Init()
        {
            // Init deactivates each pooled rock, which is what marks it as free for
            // GetSliceObject.
            for (int i = 0; i < m_SliceObjects.Length; i++)
            {
                m_SliceObjects[i].Init();
            }

            m_IsActive = true;
            m_SpawnTime = -999f;
            m_SlicedObjectsCount = 0;

            m_SliceTrail.Init(this);
            // Stops any loops left from an earlier run before starting new ones, so calling Init
            // again does not stack conveyor sounds.
            StopLeftConv();
            StopRightConv();
            m_ConveyerLeftSource = AudioControllerBase.Play("konveeer 1").Loop(true).Volume(0.5f).Start();
            m_ConveyerRightSource = AudioControllerBase.Play("konveeer 2").Loop(true).Volume(0.5f).Start();
        }

        public void HideSlices()
        {
            for (int i = 0; i < m_SlicedObjecs.Length; i++)
            {
                // Alpha 0 hides each sliced sprite; AdjustSliceCount fades them back to white one
                // at a time.
                m_SlicedObjecs[i].color = new Color(255, 255, 255, 0);
            }
        }
        public void Stop()
        {
            for (int i = 0; i < m_Conveyers.Length; i++)
            {
                // Clears track 0 of each conveyor skeleton with a zero mix duration, so the
                // conveyors stop at once.
                m_Conveyers[i].state.SetEmptyAnimation(0, 0);
            }
            m_IsActive = false;
            m_SliceTrail.isActive = false;

            // Only rocks still in play are sent falling; inactive pooled rocks stay hidden.
            for (int i = 0; i < m_SliceObjects.Length; i++)
            {
                if (m_SliceObjects[i].gameObject.activeSelf)
                {
                    m_SliceObjects[i].Fall();
                }
            }

            StopLeftConv();
            StopRightConv();
        }

        private void StopRightConv()
        {
            if (m_ConveyerRightSource != null)
            {
                m_ConveyerRightSource.Stop();
            }
        }
        private void StopLeftConv()
        {
            if (m_ConveyerLeftSource != null)
            {
                m_ConveyerLeftSource.Stop();
            }
        }

        public void AdjustSliceCount()
        {
            // Every second counted cut reveals the next sprite: counts 0, 2 and 4 reveal indices
            // 0, 1 and 2, up to count 34, which reveals index 17. The array therefore needs at
            // least 18 entries.
            if (m_SlicedObjectsCount % 2 == 0 && m_SlicedObjectsCount != REQUIRED_SLICE_COUNT)
            {
                m_SlicedObjecs[m_SlicedObjectsCount / 2].DOColor(Color.white, 1f);
            }
            // The fill counts this slice too, so after the 36th slice the bar shows full while the
            // win starts.
            m_FillImage.fillAmount = (m_SlicedObjectsCount + 1) / (float)REQUIRED_SLICE_COUNT;

            m_SlicedObjectsCount++;
            // Reaching exactly 36 ends the game. Stop clears m_IsActive and disarms the trail, so
            // Update returns early and no later cut is counted.
            if (m_SlicedObjectsCount == REQUIRED_SLICE_COUNT)
            {
                Stop();
                Won();
            }
        }

        public void Won()
        {
            // After 2 seconds the NextLevel screen is shown; its callback loads m_EndScene and
            // releases the audio controller.
            DOVirtual.DelayedCall(2f, () => NextLevel.Show(() =>
            {
                SceneLoader.SwitchToScene(m_EndScene);
                AudioControllerBase.Release(true);
            }));
        }

        private void Update()
        {
            if (!m_IsActive)
            {
                return;
            }

            if (Input.GetMouseButton(0))
            {
                // Converts the cursor to world space; subtracting Vector3.back adds 1 to z.
                m_SliceTrail.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Vector3.back;

                // The trail cuts only while the cursor has moved past the threshold since the last
                // frame, so holding the button still does not slice.
                if ((Input.mousePosition - m_LastMousePosition).sqrMagnitude > MIN_SLICE_DISTANCE)
                {
                    m_SliceTrail.isActive = true;
                }
                else
                {
                    m_SliceTrail.isActive = false;
                }
            }
            // Releasing the button disarms the trail even if the last drag was fast.
            if (Input.GetMouseButtonUp(0))
            {
                m_SliceTrail.isActive = false;
            }

            SpawnerUpdate();

            // Stored every active frame after spawning, so the next frame measures movement from
            // here.
            m_LastMousePosition = Input.mousePosition;
        }

        /// <summary>
        /// True only when x lies strictly between the two borders; a value equal to either border
        /// counts as outside.
        /// </summary>
        public bool IsUnderPot(float positionX)
        {
            if (m_LeftBorder.position.x < positionX)
            {
                if (m_RightBorder.position.x > positionX)
                {
                    return true;
                }
            }
            return false;
        }

        private void SpawnerUpdate()
        {
            // Spawns once at least m_SpawnCooldown seconds have passed since m_SpawnTime. For
            // example, with a cooldown of 1.5 and the last spawn at 10, the next spawn comes at
            // 11.5 or later.
            if (Time.time - m_SpawnCooldown >= m_SpawnTime)
            {
                SpawnObject();
            }
        }

        /// <summary>
        /// Spawns an object to the boundary near the spawn point (m_SpawnPoints). 
        /// </summary>
        private void SpawnObject()
        {
            // The integer overload excludes the upper bound, so any index from 0 to Length - 1 can
            // be picked.
            int spawnPointIndex = Random.Range(0, m_SpawnPoints.Length);

            var sliceObject = GetSliceObject();

            // When every pooled rock is in use nothing spawns, but m_SpawnTime is still reset
            // below, so the next try waits a full cooldown.
            if (sliceObject != null)
            {
                int sign = CustomExtensions.SetRandomSign(1);
                sliceObject.SpawnObject(m_SpawnPoints[spawnPointIndex], m_AllowedSkins.GetRandomElement());
            }

            m_SpawnTime = Time.time;
        }

        /// <summary>
        /// Returns the first inactive pooled rock in array order, or null when all are active.
        /// </summary>
        private SliceRockObject GetSliceObject()
        {
            for (int i = 0; i < m_SliceObjects.Length; i++)
            {
                if (!m_SliceObjects[i].gameObject.activeSelf)
                {
                    return m_SliceObjects[i];
                }
            }
            return null;
        }
        #endregion
    }

}

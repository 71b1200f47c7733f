/*
 * Drives a character dropped by parachute in the station mini-game. Init picks a random skin and
 * parachute sprite and starts the descent. Update moves the character down at 2.2 units per second
 * while swinging it side to side, until it reaches the water level or a "StationTarget" trigger.
 * Both endings go through StopCharacter, which reports to MiniGameStation, hides the parachute and
 * closes the station once it is finished. Awake must run before Init, because it caches the child
 * parachute and the skeleton.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using OBTAVEL;

namespace ValnoVik
{

    sealed class StationAnimal : MonoBehaviour
    {
        /// <summary>
        /// Below this world y, the descent ends with a water landing.
        /// </summary>
        private const float WATER_POSITION_Y = -3.6f;
        /// <summary>
        /// Compared with the quaternion's z component, not with degrees: 0.15 is about 17 degrees
        /// of z rotation.
        /// </summary>
        private const float ROTATAION_VALUE = 0.15f;

        private float m_Speed = 2.2f;
        private int m_Direction = 1;

        private bool m_IsActive;

        private SkeletonAnimation m_Animation;

        [SerializeField] private Sprite[] m_ParachuteSprites;
        SpriteRenderer m_Parachute;

        #region Methods

        private void Awake()
        {
            m_Parachute = transform.GetChild(0).GetComponent<SpriteRenderer>();
            m_Animation = GetComponent<SkeletonAnimation>();
        }

        [ContextMenu("Init")]
        public void Init()
        {
            m_Animation.skeleton.SetRandomSkin(false);
            m_Animation.Initialize(false);
            m_Animation.state.SetAnimation(0, "Fly", true);

            m_Parachute.gameObject.SetActive(true);
            m_Parachute.sprite = m_ParachuteSprites[Random.Range(0, m_ParachuteSprites.Length)];

            m_Direction = CustomExtensions.SetRandomSign(m_Direction);
            m_IsActive = true;
        }

        private void Update()
        {
            if (m_IsActive)
            {
                if (transform.position.y >= WATER_POSITION_Y)
                {
                    transform.position -= new Vector3(0, Time.deltaTime * m_Speed, 0);

                    // Turns 0.5 degrees each frame and reverses when rotation.z passes ±0.15,
                    // which gives the swing.
                    transform.Rotate(new Vector3(0, 0, m_Direction * 0.5f));
                    if (m_Direction == 1)
                    {
                        if (transform.rotation.z >= ROTATAION_VALUE)
                        {
                            m_Direction = -1;
                        }
                    }
                    else if (m_Direction == -1)
                    {
                        if (transform.rotation.z <= -ROTATAION_VALUE)
                        {
                            m_Direction = 1;
                        }
                    }
                }
                else
                {
                    // The voice line plays only on the first water landing, while
                    // MiniGameStation.isHelped is still false.
                    if (!MiniGameStation.isHelped)
                    {
                        AudioController.PlaySound("p-14", StreamGroup.VOICE, 1f, false);
                        MiniGameStation.isHelped = true;
                    }
                    m_Animation.state.SetAnimation(0, "WaterLanding", false);
                    // The avalanche scene adds an in-ice landing before the looped idle; other
                    // scenes go straight to the water idle.
                    if (MiniGameStation.mainScene == Scenes.GameAvalanche)
                    {
                        m_Animation.state.AddAnimation(0, "WaterInIce", false, 0);
                        m_Animation.state.AddAnimation(0, "WaterIdleInIce", true, 0);
                    }
                    else
                    {
                        m_Animation.state.AddAnimation(0, "WaterIdle", true, 0);
                    }
                    StopCharacter();
                    
                }
            }
        }

        private void StopCharacter()
        {
            MiniGameStation.CharacterBased();
            m_Parachute.gameObject.SetActive(false);
            // Clearing m_IsActive stops Update, so the landing branch runs only once.
            m_IsActive = false;
            transform.rotation = Quaternion.identity;
            if (MiniGameStation.IsFinished())
            {
                MiniGameStation.CloseStation();
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.CompareTag("StationTarget"))
            {
                m_Animation.state.SetAnimation(0, "GroundLanding", false);
                m_Animation.state.AddAnimation(0, "Happy", false, 0);
                m_Animation.state.AddAnimation(0, "IdleStand1", true, 0);
                // Only a target landing counts as saved and spawns a star; water landings do
                // neither.
                Player.savedAnimalCount++;
                MiniGameStation.SpawnStar(transform.position);
                StopCharacter();
            }
        }
        #endregion
    }
}

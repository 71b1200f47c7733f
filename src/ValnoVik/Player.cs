/*
 * Drives the balloon player. Dragging with the left mouse button moves its rigidbody toward the
 * pointer, and four ground triggers block motion toward the side they touch. FixedUpdate resets
 * the position when the player leaves the borders or stays still for five seconds. Static
 * properties reach the single instance, so Awake must run before any of them is used. Setting the
 * basket or water count refreshes fill icons and can open the mini-game. FlyAway and FlyBack tween
 * the player out and back, with movement and colliders off in between.
 */
using System;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using Spine.Unity;

namespace ValnoVik
{
	sealed class Player : MonoBehaviour
	{
	    [Serializable]
        private class Settings
	    {
	        /// <summary>
	        /// Distance in world units behind the camera's x at start, and ahead of the left border
	        /// when the player is reset there.
	        /// </summary>
	        [SerializeField][Tooltip("Default player X position")] private float m_OffsetLeft = 1f;
	        /// <summary>
	        /// Start value of the current forward speed and the low end of the propeller pitch
	        /// mapping.
	        /// </summary>
	        [SerializeField][Tooltip("Minimum player speed")] private float m_SpeedForward = 0.07f;
	        [SerializeField][Tooltip("Maximum player speed")] private float m_MaxSpeedForward = 0.1f;
	        [SerializeField][Tooltip("Player speed acceleration")] private float m_AccelerationForward = 0.002f;
	        [SerializeField][Tooltip("Player minimum vertical speed")] private float m_VerticalSpeed = -0.04f;
	        [SerializeField][Tooltip("Player maximum vertical speed")] private float m_MaxVerticalSpeed = 0.1f;
	        [SerializeField][Tooltip("Value that subtracted from speed every time when player falling")] private float m_FallingSpeed = 0.05f;
	        [SerializeField][Tooltip("Player vertical (up) speed acceleration")] private float m_AccelerationUp = 0.004f;
	        /// <summary>
	        /// Multiplied by Time.deltaTime to give the fraction of the gap to the pointer that
	        /// OnSwipe covers each frame.
	        /// </summary>
	        [SerializeField][Tooltip("Player moving speed")] private int m_MovingSpeed = 12;

	        public float offsetLeft { get { return m_OffsetLeft; } }
	        public float speedForward { get { return m_SpeedForward; } }
	        public float maxSpeedForward { get { return m_MaxSpeedForward; } }
	        public float accelerationForward { get { return m_AccelerationForward; } }
	        public float verticalSpeed { get { return m_VerticalSpeed; } }
	        public float maxVerticalSpeed { get { return m_MaxVerticalSpeed; } }
	        public float fallingSpeed { get { return m_FallingSpeed; } }
	        public float accelerationUp { get { return m_AccelerationUp; } }
            public int movingSpeed { get { return m_MovingSpeed; } }
	    }

	    /// <summary>
	    /// Basket capacity: the fill icon shows count/10, and reaching 10 opens the mini-game
	    /// station.
	    /// </summary>
	    public const int BASKET_ANIMALS_SLOTS = 10;
	    /// <summary>
	    /// Water needed before Check shows the next-level screen; the icon shows count/10.
	    /// </summary>
	    public const int REQUIRED_WATER_COUNT = 10;

        /// <summary>
        /// Set in Awake; every static property reads or writes through it, so they throw if used
        /// before Awake runs.
        /// </summary>
        public static Player instance;

	    [Header("Settings")] [SerializeField] private Settings m_PlayerSettings = null;

        private int m_BasketAnimalsCount = 0;
        public static int basketAnimalsCount
        {
            get { return instance.m_BasketAnimalsCount; }
            // For example, setting 7 fills the icon to 0.7. Every set at 10 or above calls
            // OpenScene again.
            set
            {
                instance.m_BasketAnimalsCount = value;
                GameController.pickedAnimalsFillIcon.fillAmount = (float)value / BASKET_ANIMALS_SLOTS;

                if (value >= BASKET_ANIMALS_SLOTS)
                {
                    GameController.miniGameStation.OpenScene();
                }
            }
        }

	    private int m_SavedAnimalCount = 0;
	    public static int savedAnimalCount
        {
            get { return instance.m_SavedAnimalCount; }
            set { instance.m_SavedAnimalCount = value; }
	    }

        private int m_ExtinguishedFireCount = 0;
        public static int extinguishedFireCount
        {
            get { return instance.m_ExtinguishedFireCount; }
            set { instance.m_ExtinguishedFireCount = value; }
        }

        [Range(0, 10)] private int m_BallonHitCount = 0;
        public static int ballonHitCount { get { return instance.m_BallonHitCount; } set { instance.m_BallonHitCount = value; } }

	    private int m_PickedWaterCount = 0;
	    public static int pickedWaterCount
        {
            get { return instance.m_PickedWaterCount; }

            // Refreshes the water icon as value/10 and then runs Check, which may leave for the
            // mini-game scene.
            set
            {
                instance.m_PickedWaterCount = value;
                GameController.pickedWaterFillIcon.fillAmount = (float)value / REQUIRED_WATER_COUNT;

                Check();
            }
	    }

        private Camera m_MainCamera = null;

        /// <summary>
        /// Does nothing while the station is open or the water count is below 10. Otherwise it
        /// calls NextLevel.Show, whose callback releases audio and switches scene. Each qualifying
        /// set of the water count calls it again.
        /// </summary>
        public static void Check()
        {
            if (GameController.miniGameStation.isOpened || (instance.m_PickedWaterCount < REQUIRED_WATER_COUNT))
                return;

            NextLevel.Show(() =>
            {
                AudioControllerBase.Release(true);
                OBTAVEL.SceneLoader.SwitchToScene(GameController.minigameScene);
            });

        }

        #region Objects

        [Header("Objects")]
        [SerializeField] private ObjectCollision m_BalloonCollision = null;
        [SerializeField] private ObjectTrigger m_GroundCheck = null;
        [SerializeField] private ObjectTrigger m_FrontCheck = null;
        [SerializeField] private ObjectTrigger m_TopCheck = null;
        [SerializeField] private ObjectTrigger m_BackCheck = null;
	    [SerializeField] private ObjectTrigger m_BallonTrigger = null;
        [SerializeField] private Rigidbody2D m_BallonRigidbody = null;
	    [SerializeField] private GameObject m_BasketGameObject = null;
	    [SerializeField] private SkeletonAnimation m_BalloonAnimator = null;
        [SerializeField] private SkeletonAnimation m_PropellerAnimation = null;
        [SerializeField] private SkeletonAnimation m_CharacterAnimation = null;

        [SerializeField] private Transform m_LeftBorder = null;
        /// <summary>
        /// FixedUpdate resets the player once y goes above 5.5 or below -5.5.
        /// </summary>
        private const float BORDER_VALUE_Y = 5.5f;

        [Header("Raycasts")]
        public LayerMask m_GroundLayerMask;

        [Header("FX")]
        [SerializeField] private ParticleSystem m_SmokeParticle = null;

        #endregion
        
        private Rigidbody2D m_Rigidbody;
        private float m_CurrentForwardSpeed;
        private bool m_AcceleratesForward;
        private PlayingSound m_PropellerAudioSource = null;

        private float m_CurrentSpeedUp;
        private bool m_AcceleratesUp;

        /// <summary>
        /// Gates both input handling and physics steps. ResetPosition and FlyAway clear it; the
        /// delayed call in ResetPosition or the end of FlyBack sets it again.
        /// </summary>
        private bool m_EnableMovement = true;

        /// <summary>
        /// Added to the pointer's world point so the player ends 1.5 units right of the pointer. It
        /// is also added to raw screen positions when tracking drag changes.
        /// </summary>
        private Vector3 m_PlayerOffset = new Vector3(1.5f, 0);

        public static bool frontGrounded { get { return instance.m_FrontGrounded; } }
        /// <summary>
        /// Local position saved when FlyAway starts. A value means a fly-away is in progress: it
        /// blocks a second FlyAway, lets FlyBack run and stops ResetPosition from giving control
        /// back.
        /// </summary>
        private Vector3? m_FlyingPosition = null;

        private bool m_Grounded;
        private bool m_FrontGrounded;
        private bool m_TopGrounded;
        private bool m_BackGrounded;
        /// <summary>
        /// Right limit for the pointer x in screen pixels, set to the screen width minus 100.
        /// </summary>
        private float m_MaxClampedValue = 0;

        private Vector3 m_StayPosition;
        /// <summary>
        /// -1 means the player is not standing still; otherwise it holds the Time.time at which the
        /// position stopped changing.
        /// </summary>
        private float m_StayTime = -1;
        private bool m_IsSwiping = false;
        private Vector2 m_SwipeLastPosition;

        #region Fighter

        [Header("Fighter")]
        [SerializeField] private SkeletonAnimation m_GunCharacterAnimation = null;
        [SerializeField] private ObjectTrigger m_AttackTrigger = null;

        #endregion

        public static float currentForwardSpeed { get { return instance.m_CurrentForwardSpeed; } }
        /// <summary>
        /// Lower limit for the pointer y in screen pixels, applied before conversion to world
        /// space.
        /// </summary>
        private int minYPosition = 100;

        /// <summary>
        /// Registers the instance first, so the callbacks wired next and all static properties can
        /// reach it.
        /// </summary>
        private void Awake()
        {
            instance = this;
            m_BalloonCollision.Init(OnBallonHitted);
            InitController();
            InitFighter();

            m_MainCamera = Camera.main;
        }

        private void Start()
        {
            // The looping propeller sound, whose pitch FixedUpdate adjusts; the handle is later
            // stopped and replaced by FlyBack.
            m_PropellerAudioSource = AudioControllerBase.Play("Vertolet").Loop(true).Start();
            transform.position = new Vector3(Camera.main.transform.position.x - m_PlayerSettings.offsetLeft, transform.position.y,
                transform.position.z);
        }

        private void Update()
        {
            if (!m_EnableMovement)
                return;

            BasketRotation();
            ControllerUpdate();
        }

        /// <summary>
        /// Also wired as the balloon trigger's callback, so pickups touched by either collider
        /// reach OnPickupObject. Objects tagged Platform are skipped.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.CompareTag("Platform"))
            {
                IPickable pickable = other.GetComponent<IPickable>();

                if (pickable != null)
                    pickable.OnPickupObject(this);
            }
        }
        
	    /// <summary>
	    /// Counts each balloon collision with a platform and plays smoke for it.
	    /// </summary>
	    private void OnBallonHitted(Collision2D other)
	    {
	        if (other.gameObject.CompareTag("Platform"))
	        {
	            m_BallonHitCount += 1;

	            m_SmokeParticle.Play();

	        }
	    }

	    public void TakeDamage()
	    {

	        m_SmokeParticle.Play();
	    }

        #region Controller

        private void InitController()
        {
            m_Rigidbody = GetComponent<Rigidbody2D>();
            m_CurrentForwardSpeed = m_PlayerSettings.speedForward;

            m_GroundCheck.Init(OnGroundEnter, OnGroundExit);
            m_FrontCheck.Init(OnFrontGroundEnter, OnFrontGroundExit);
            m_TopCheck.Init(OnTopGroundEnter, OnTopGroundExit);
            m_BackCheck.Init(OnBackGroundEnter, OnBackGroundExit);
	        m_BallonTrigger.Init(OnTriggerEnter2D);

            m_MaxClampedValue = Screen.width - 100;
        }

        /// <summary>
        /// Tilts the basket by a fraction of the balloon's z angle. Angles under 180 are clamped to
        /// 0..45 and scaled by 0.35, so 30 gives 10.5. Higher angles are treated as leaning the
        /// other way: 330 stays within 315..360, becomes 30, is scaled by 0.4 to 12, and gives 348.
        /// </summary>
        private void BasketRotation()
        {
            float currentAngle;
            if (m_BallonRigidbody.transform.rotation.eulerAngles.z < 180)
            {
                currentAngle = Mathf.Clamp(m_BallonRigidbody.transform.rotation.eulerAngles.z, 0, 45) * 0.35f;
            }
            else
            {
                currentAngle = (360 - Mathf.Clamp(m_BallonRigidbody.transform.rotation.eulerAngles.z, 315, 360)) * 0.4f;
                currentAngle = 360 - currentAngle;
            }

            m_BasketGameObject.transform.rotation = Quaternion.Euler(0, 0, currentAngle);
        }
	    
	    /// <summary>
	    /// Puts the player at a free height in its current column, or at the left border when
	    /// outBorders is true or no height is free, and pauses movement meanwhile.
	    /// </summary>
	    public void ResetPosition(bool outBorders)
	    {
	        m_EnableMovement = false;

	        Vector3 position = Vector3.zero;

	        if (!outBorders)
	        {
	            var isFree = false;
                // Reshuffles the candidate heights so the chosen one varies between resets.
                m_AllowedPositions = OBTAVEL.Utils.Shuffle(m_AllowedPositions, true);

	            for (var index = 0; index < m_AllowedPositions.Length; index++)
	            {
	                position = new Vector3(transform.position.x, m_AllowedPositions[index], transform.position.z);
	                isFree = true;

	                // A height is taken when any collider within 2 units is on a layer in
	                // m_GroundLayerMask.
	                var overlapCircleAll = Physics2D.OverlapCircleAll(position, 2f);
	                foreach (var hit in overlapCircleAll)
	                {
	                    // If the hit's layer bit is not in the mask, OR-ing it in changes the
	                    // value, so that hit is skipped.
	                    if ((m_GroundLayerMask.value | (1 << hit.gameObject.layer)) != m_GroundLayerMask.value)
	                        continue;

	                    isFree = false;
	                    break;
	                }

	                if (isFree)
	                    break;
	            }

                // Fallback when every candidate height overlaps ground.
                if (!isFree)
                    position = new Vector3(m_LeftBorder.position.x+ m_PlayerSettings.offsetLeft, -1f,
                        transform.position.z);
	        }
	        else
	        {
	            position = new Vector3(m_LeftBorder.position.x+ m_PlayerSettings.offsetLeft, -1f,
                    transform.position.z);
	        }

	        transform.position = position;
	        // Clears the idle timer so the five-second check starts over at the new spot.
	        m_StayTime = -1;

            // Control comes back after 0.2 s, with any drag ended, but not if FlyAway started in
            // the meantime. Otherwise this call would hand control back during the fly-away tween.
            DOVirtual.DelayedCall(0.2f, () =>
	        {
	            if (!m_FlyingPosition.HasValue)
	                enableMovement = true;
	        });
	    }

        private void FixedUpdate()
        {
	        // Border and idle checks run even while movement is off, as long as the mini-game
	        // station is closed.
	        if (!GameController.miniGameStation.isOpened)
	        {
	            // Crossing the left border or leaving the ±5.5 vertical band sends the player back
	            // to the left border.
	            if (transform.position.x < m_LeftBorder.position.x || transform.position.y > BORDER_VALUE_Y ||
	                transform.position.y < -BORDER_VALUE_Y)
	            {
	                ResetPosition(true);
	            }
	            else if (m_StayTime != -1 && m_StayTime + 5 <= Time.time)
	            {
	                // Reached when the position has not changed for 5 seconds, as measured by the
	                // stay tracking at the end of this method.
	                ResetPosition(false);
	            }
	        }

	        if (!m_EnableMovement)
	            return;

            if (m_AcceleratesForward && !m_FrontGrounded)
            {
                m_BallonRigidbody.AddForce(Vector2.left * 25, ForceMode2D.Force);
            }

	        // Maps the forward speed from speedForward..maxSpeedForward onto a pitch of 0.8..2,
	        // which also sets the propeller animation speed; at the starting speed the pitch is
	        // 0.8.
	        float pitch = Mathf.Lerp(0.8f, 2f, Mathf.InverseLerp(m_PlayerSettings.speedForward, m_PlayerSettings.maxSpeedForward, m_CurrentForwardSpeed));
	        m_PropellerAudioSource.Pitch(pitch);
	        m_PropellerAnimation.timeScale = pitch;

	        // Any change of position restarts idle tracking; an unchanged position records only
	        // the first moment of stillness.
	        if (m_StayPosition != transform.position)
	        {
	            m_StayPosition = transform.position;
	            m_StayTime = -1;
	        }
	        else
	        {
	            if (m_StayTime == -1)
	                m_StayTime = Time.time;
	        }
        }

        /// <summary>
        /// Pressing the left button starts a drag and releasing it ends the drag. While the drag
        /// lasts, OnSwipe runs when the pointer or the player has moved.
        /// </summary>
        private void ControllerUpdate()
        {
            if (!enableMovement)
                return;

            if (m_IsSwiping)
            {
                if ((Input.mousePosition + m_PlayerOffset != (Vector3)m_SwipeLastPosition) || transform.position != Input.mousePosition + m_PlayerOffset)
                {
                    OnSwipe();
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                m_IsSwiping = true;
                // Stored as the screen position plus the offset, the same form the check above
                // compares against.
                m_SwipeLastPosition = Input.mousePosition + m_PlayerOffset;
            }

	        if (Input.GetMouseButtonUp(0))
	        {
	            m_IsSwiping = false;
	        }
        }

        /// <summary>
        /// Clamps the pointer to the allowed screen area and converts it to world space. It then
        /// moves the player a frame-rate-scaled step toward it. A target 5 or more units away is
        /// ignored, so pressing far from the player does not pull it.
        /// </summary>
        private void OnSwipe()
        {
            var position = Input.mousePosition;
            if (position.x > m_MaxClampedValue)
                position.x = m_MaxClampedValue;

	        if (position.y < minYPosition)
	            position.y = minYPosition;
            
            var target = m_MainCamera.ScreenToWorldPoint(position) + m_PlayerOffset;
            float distance = Vector2.Distance(transform.position, target);

	        if (distance < 5)
	        {
	            // Example: at 0.016 s per frame and a moving speed of 12, the player covers 0.192
	            // of the gap this frame.
	            Vector2 calculatedPosition = Vector2.Lerp(transform.position, target, Time.deltaTime * m_PlayerSettings.movingSpeed);
	            // Each axis keeps its old value if the step heads toward a blocked side. Front
	            // blocks moving right, back blocks left, top blocks up and the ground check blocks
	            // down.
	            Vector2 clampedPosition = new Vector2(
	                (calculatedPosition.x > transform.position.x) ? ((m_FrontGrounded) ? transform.position.x : calculatedPosition.x) : ((m_BackGrounded) ? transform.position.x : calculatedPosition.x),
	                (calculatedPosition.y > transform.position.y) ? ((m_TopGrounded) ? transform.position.y : calculatedPosition.y) : ((m_Grounded) ? transform.position.y : calculatedPosition.y));
	            m_Rigidbody.MovePosition(clampedPosition);

	            // Updated only after a move, so a far-away pointer leaves the previous value in
	            // place.
	            m_SwipeLastPosition = Input.mousePosition + m_PlayerOffset;
            }
        }

	    /// <summary>
	    /// Each enter/exit pair below sets or clears one side's flag, but only for colliders on a
	    /// layer in m_GroundLayerMask; OnSwipe reads these flags.
	    /// </summary>
	    private void OnGroundEnter(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
	        {
	            m_Grounded = true;
	        }
        }

        private void OnGroundExit(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
            {
                m_Grounded = false;
            }
        }

        private void OnFrontGroundEnter(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
                m_FrontGrounded = true;
        }

        private void OnFrontGroundExit(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
                m_FrontGrounded = false;
        }

        private void OnTopGroundEnter(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
                m_TopGrounded = true;
        }

        private void OnTopGroundExit(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
                m_TopGrounded = false;
        }

        private void OnBackGroundEnter(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
                m_BackGrounded = true;
        }

        private void OnBackGroundExit(Collider2D collider)
        {
            if ((m_GroundLayerMask.value | (1 << collider.gameObject.layer)) == m_GroundLayerMask.value)
                m_BackGrounded = false;
        }

        #endregion

        /// <summary>
        /// Setting it also ends any drag, so the player does not resume an old drag when movement
        /// returns.
        /// </summary>
        public static bool enableMovement
        {
            get { return instance.m_EnableMovement; }

            set
            {
                instance.m_EnableMovement = value;
                instance.m_IsSwiping = false;
            }
        }

        public static Transform basket
        {
            get { return instance.m_BasketGameObject.transform; }
        }
        
        /// <summary>
        /// Candidate world y values for ResetPosition, reshuffled on each reset.
        /// </summary>
        float[] m_AllowedPositions = { 2.6f, 0.8f, -1.2f, -2.8f, -4.3f};

        /// <summary>
        /// Moves the player up and shrinks it to 0.2 over 2 s, then shows the next-level screen,
        /// whose callback runs action. Colliders and movement stay off until FlyBack, and a second
        /// call while away does nothing.
        /// </summary>
        public void FlyAway(TweenCallback action)
        {
            if (m_FlyingPosition.HasValue)
                return;

            m_EnableMovement = false;

            foreach (var collider in GetComponentsInChildren<Collider2D>())
                collider.enabled = false;

            m_FlyingPosition = transform.localPosition;

            transform.DOLocalMoveX(transform.localPosition.x + 3, 1);
            transform.DOLocalMoveY(2, 2);
            transform.DOScale(0.2f, 2).OnComplete(() =>
            {
                NextLevel.Show(() => { if (action != null) action(); });
            });

            AudioController.PlaySound("Vertolet", StreamGroup.FX, 1, true);
        }

        /// <summary>
        /// Tweens back to the saved local position and full scale: 0.5 s when closer than 2 units,
        /// otherwise 2 s. On completion it runs action, turns colliders and movement back on and
        /// clears the saved position. The propeller sound restarts from the same clip.
        /// </summary>
        public void FlyBack(TweenCallback action)
        {
            if (!m_FlyingPosition.HasValue)
                return;

            var distance = Vector2.Distance(transform.localPosition, m_FlyingPosition.Value);
            transform.DOLocalMove(m_FlyingPosition.Value, distance < 2 ? 0.5f : 2);
            transform.DOScale(1, distance < 2 ? 0.5f : 2).OnComplete(() =>
            {
                if (action != null)
                    action();

                foreach (var collider in GetComponentsInChildren<Collider2D>())
                    collider.enabled = true;

                m_EnableMovement = true;
                m_FlyingPosition = null;
            });

            StopPropeller();
            m_PropellerAudioSource = AudioControllerBase.Play(m_PropellerAudioSource.Clip()).Loop(true).Start();
        }
        
        void OnDestroy()
        {
            StopPropeller();
        }

        void StopPropeller()
        {
            if (m_PropellerAudioSource != null)
            {
                m_PropellerAudioSource.Stop();
            }
        }


        private void InitFighter()
        {
            m_AttackTrigger.Init(OnAttackZoneEnter);
        }

        /// <summary>
        /// For each Extinguishable object entering the attack zone, plays a shot and sends a pooled
        /// water splash from the player to it. The object is extinguished when the splash arrives,
        /// but the counter is raised at once.
        /// </summary>
        private void OnAttackZoneEnter(Collider2D other)
        {
            if (other != null && other.gameObject.CompareTag("Extinguishable"))
            {
                AudioController.PlaySound("Vustrel", StreamGroup.FX, 1, false);

                IExtinguishable extinguishableObject = other.gameObject.GetComponent<IExtinguishable>();

                GameObject tempWaterSplash = PoolManager.GetPoolByName("ExtinguishableObject").GetPooledObject();
                tempWaterSplash.transform.position = transform.position;
                tempWaterSplash.transform.localScale = Vector3.zero;
                // Parenting the splash to the target lets the local move to zero end at the
                // target's origin even if the target moves.
                tempWaterSplash.transform.SetParent(other.gameObject.transform);
                tempWaterSplash.SetActive(true);
                tempWaterSplash.transform.DOScale(1, 0.15f).SetEase(Ease.Linear);
                // Duration is 0.05 s per unit of distance, so a target 6 units away takes 0.3 s.
                tempWaterSplash.transform.DOLocalMove(Vector3.zero,
                        Vector2.Distance(tempWaterSplash.transform.position, other.gameObject.transform.position) *
                        0.05f)
                    .SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // Returns the splash to the pool by deactivating it and moving it back
                        // under the container.
                        tempWaterSplash.SetActive(false);
                        tempWaterSplash.transform.SetParent(PoolManager.objectsCointainer.transform);
                        if (extinguishableObject != null)
                        {
                            extinguishableObject.Extinguish();
                        }
                    });

                m_GunCharacterAnimation.state.SetAnimation(0, "Shoot", false);
                // Queues Idle3 to loop after Shoot finishes.
                m_GunCharacterAnimation.state.AddAnimation(0, "Idle3", true, 0);

                extinguishedFireCount += 1;
            }
        }
    }
}

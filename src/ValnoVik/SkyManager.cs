using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace ValnoVik
{
    /// <summary>
    /// Manages the sky sprite rendering based on the current game state.
    /// Controls previouseslly or currently enabled sky sprite and the next one.
    /// </summary>
    sealed class SkyManager : MonoBehaviour
    {
        
        /// <summary>
        /// Each sky stays for this many seconds of real time, because the fade uses
        /// realtimeSinceStartup and ignores Time.timeScale.
        /// </summary>
        [SerializeField] private float m_StateTime; /// <summary> Represents how long sprite will be rendered in one state </summary>
        [Range(0.0f, 5.0f)]
        [SerializeField] private float m_UpdateSmoothness; /// <summary> Lower value - slow change. Higher value - fast change </summary>        

        SpriteRenderer[] m_SkySprites; /// <summary> Array of all sky sprites </summary>
        int m_CurrentState = -1; /// <summary> Represents current spirte being enabled </summary>
       
        private void Awake()
        {
            // Cycling needs at least two sky children. With zero or one child, Start never runs,
            // so the array stays unset and no fade starts.
            if (transform.childCount <= 1)
            {
                enabled = false;
            }
        }

        private void Start()
        {
            m_SkySprites = new SpriteRenderer[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                m_SkySprites[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
                m_SkySprites[i].gameObject.SetActive(false);
            }
            SetState(0);
        }

        /// <summary>
        /// Shows sky id at full alpha and the next sky on top at alpha 0, then fades the next one
        /// in. When the fade ends it recurses into the following state, so the cycle never stops
        /// while enabled.
        /// </summary>
        private void SetState(int id)
        {
            if (m_CurrentState != -1)
            {
                    DisableState(m_CurrentState);
            }

            // The z offsets put the next sky at 0 and the current one at 0.0001, so the incoming
            // sprite is nearer the camera and covers the current one as it fades in.
            EnableState(id, 1);
            EnableState(GetNextSky(id), 0);
            m_CurrentState = id;

            StartCoroutine(SkyUpdate(m_SkySprites[GetNextSky(id)]));
        }

        /// <summary>
        /// Disables indicated state sprite
        /// </summary>
        /// <param name="id"> index of a state in the m_SkySprites array</param>
        private void DisableState(int id)
        {
            m_SkySprites[id].gameObject.SetActive(false);
        }

        /// <summary>
        /// Enables indicated sky sprite and align sorting order
        /// </summary>
        private void EnableState(int id, int sortingOrder)
        {
            m_SkySprites[id].color = Color.white;
            // Draw order comes from depth, not sortingOrder. The offset is small enough that the
            // position does not visibly change.
            m_SkySprites[id].transform.localPosition = new Vector3(0, 0, sortingOrder * 0.0001f);
            m_SkySprites[id].gameObject.SetActive(true);
        }

        /// <summary>
        /// Wraps around to 0 after the last child. For example, with 3 skies: 0→1, 1→2, 2→0.
        /// </summary>
        private int GetNextSky(int id)
        {
            int i = id;
            if(id + 1 < m_SkySprites.Length){
                i++;
            }else{
                i = 0;
            }
            return i;
        }

        /// <summary>
        /// Switches current and next states smoothly 
        /// </summary>
        /// <param name="spriteRenderer"> Sprite that is being toggled 'Enable' </param>
        IEnumerator SkyUpdate(SpriteRenderer spriteRenderer)
        {
            if (spriteRenderer != null)
            {
                float progress = 0.0f;
                float startTime = Time.realtimeSinceStartup;

                while (progress <= 1.0f)
                {
                    // The fading sprite takes the current sky's RGB, which EnableState sets to
                    // white, and only its alpha changes.
                    spriteRenderer.color = new Color(m_SkySprites[m_CurrentState].color.r, m_SkySprites[m_CurrentState].color.g, m_SkySprites[m_CurrentState].color.b, progress);
                    // Alpha is elapsed real time over m_StateTime. If m_StateTime is 0, progress
                    // becomes infinite and the loop ends after one step.
                    progress = (Time.realtimeSinceStartup - startTime) / m_StateTime;

                    // If this is 0, the WaitForSeconds ends within a frame, so the fade advances
                    // about once per frame.
                    yield return new WaitForSeconds(m_UpdateSmoothness);
                }

                SetState(GetNextSky(m_CurrentState));
            }
        }
    }
}

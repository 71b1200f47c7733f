/*
 * Shows the end-of-run screen. It sets the game-over flag and asks TimeManager for a scale of 0.
 * It then picks a medal tier from the player's totals and animates the medals and four counters.
 * Every delay and tween here uses realtime or unscaled timing, so they do not depend on
 * Time.timeScale. The static isGameOver reads and writes the flag on the instance set in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using OBTAVEL;

namespace ValnoVik
{
    public class GameOverController : MonoBehaviour
    {
        public static GameOverController instance;

        /// <summary>
        /// Result thresholds: below 5 gives no medal, 5 to 19 one, 20 to 49 two, and 50 or more
        /// three.
        /// </summary>
        private const int BRONZE_MEDAL_VALUE = 5;
        private const int SILVER_MEDAL_VALUE = 20;
        private const int GOLD_MEDAL_VALUE = 50;

        [SerializeField] private GameObject m_GameOverPanel;

        [Header("UI Fields")]
        [SerializeField] private GameObject[] m_Medals;
        [SerializeField] private Text m_AnimalsCountText;
        [SerializeField] private Text m_BonfiresCountText;
        [SerializeField] private Text m_HitsCountText;
        [SerializeField] private Text m_WaterCountText;

        private bool m_IsGameOver = false;
        public static bool isGameOver 
        {
            set { instance.m_IsGameOver = value; }
            get { return instance.m_IsGameOver; }
        }


        private void Awake()
        {
            instance = this;
        }
       
        public void ShowGameOverScreen()
        {
            m_IsGameOver = true;
            TimeManager.SetScale (0);

            int result = CalculateResult();
            int medalID = 0;

            // Example: a result of 23 gives medalID 2, so medals 0 and 1 are animated.
            if (result >= BRONZE_MEDAL_VALUE && result < SILVER_MEDAL_VALUE)
            {
                medalID = 1;
            }
            else if (result >= SILVER_MEDAL_VALUE && result < GOLD_MEDAL_VALUE)
            {
                medalID = 2;
            }
            else if (result >= GOLD_MEDAL_VALUE)
            {
                medalID = 3;
            }

            // Only the first medalID medals are touched; the rest keep whatever state they already
            // had.
            for (int i = 0; i < m_Medals.Length; i++)
            {
                if (i < medalID)
                {
                    StartCoroutine(ShowMedal(i));
                }
            }

            m_GameOverPanel.SetActive(true);

            // The four counters run in parallel, each counting up from 0 over one second.
            StartCoroutine(AnimatedText(m_AnimalsCountText, Player.savedAnimalCount, 1.0f));
            StartCoroutine(AnimatedText(m_BonfiresCountText, Player.extinguishedFireCount, 1.0f));
            StartCoroutine(AnimatedText(m_HitsCountText, Player.ballonHitCount, 1.0f));
            StartCoroutine(AnimatedText(m_WaterCountText, Player.pickedWaterCount, 1.0f));
        }

        private IEnumerator ShowMedal(int id)
        {
            if (id != 0)
            {
                // Medal id waits id times 0.25 seconds, so medals pop in at 0, 0.25 and 0.5
                // seconds.
                yield return new WaitForSecondsRealtime(id * 0.25f);
            }

            m_Medals[id].transform.localScale = Vector3.zero;
            m_Medals[id].SetActive(true);
            // Grows from zero to 1.4 over 0.4 seconds, then settles to 1.0 over another 0.4
            // seconds.
            m_Medals[id].transform.DOScale(1.4f, 0.4f).SetUpdate(true).OnComplete(() => {
                m_Medals[id].transform.DOScale(1.0f, 0.4f).SetUpdate(true).SetEase(Ease.Linear);
            });
        }

        private IEnumerator AnimatedText(Text text, int value, float duration)
        {
            float elapsedTime = 0.0f;

            while (elapsedTime < duration)
            {
                // Mathf.Lerp clamps the fraction, and the last line after the loop writes the
                // exact value in case the final frame stops short.
                text.text = Mathf.Lerp(0, value, elapsedTime / duration).ToString("0");

                elapsedTime += Time.unscaledDeltaTime;
                yield return null;
            }

            text.text = value.ToString("0");
        }


        private int CalculateResult()
        {
            // Balloon hits count against the total: 10 animals, 8 fires, 4 water and 3 hits give
            // 19, a bronze medal; a negative total becomes 0.
            int result = Player.savedAnimalCount + Player.extinguishedFireCount + Player.pickedWaterCount - Player.ballonHitCount;

            return result < 0 ? 0 : result;
        }
    }

}

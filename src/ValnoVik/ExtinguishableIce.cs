/*
 * An ice or snow piece that is cleared by holding the fire hose on it. If it stays active and
 * untouched for ten seconds, it starts pulsing toward red. Hose contact resets the colour and the
 * idle timer, and steady contact fades alpha down to 0.7. At that point the piece deactivates,
 * raises MiniGameAvalancheExtinguish's count, asks it to check progress and fades out fully.
 */
using UnityEngine;
using DG.Tweening;

namespace ValnoVik
{
	[RequireComponent(typeof(Collider2D))]
	internal sealed class ExtinguishableIce : MonoBehaviour
	{
		private SpriteRenderer m_SpriteRenderer;

		private bool m_IsLighted;
		private Color m_SavedColor;

		[SerializeField]
		private float m_Speed = 2;

		[SerializeField]
		private bool m_IsActive = true;

		private Color m_AlphaStep = new Color(0, 0, 0, 0.1f);

		private float m_TouchTime = -999;

		private void Awake()
		{
			m_SpriteRenderer = GetComponent<SpriteRenderer>();
			m_TouchTime = Time.time;
		}

		private void LateUpdate()
		{
			if (!m_IsActive)
			{
				return;
			}

			if (!m_IsLighted)
			{
				if (Time.time - m_TouchTime >= 10)
				{
					m_IsLighted = true;
					m_SavedColor = m_SpriteRenderer.color;
					m_TouchTime = -1;
				}
			}
			else
			{
				// t swings between 0 and 1. At speed 2, one full pulse to red and back takes pi
				// seconds, about 3.14 s.
				float t = (Mathf.Sin(Time.time * m_Speed) + 1) / 2f;
				m_SpriteRenderer.color = Color.Lerp(m_SavedColor, Color.red, t);
			}
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.CompareTag("FireHose") && m_IsActive && FireHose.isActive)
			{
				// Resets RGB to white but keeps the current alpha, so fading already done by
				// earlier contact is not lost.
				m_SpriteRenderer.color = new Color(1, 1, 1, m_SpriteRenderer.color.a);
				m_IsLighted = false;
				m_TouchTime = Time.time;
			}
		}

		private void OnTriggerStay2D(Collider2D collision)
		{
			if (collision.CompareTag("FireHose") && m_IsActive && FireHose.isActive)
			{
				m_TouchTime = Time.time;
				// Only alpha falls, because the RGB of m_AlphaStep is zero: 0.1 x m_Speed per
				// second. From alpha 1 with speed 2, reaching 0.7 takes 1.5 s of contact.
				m_SpriteRenderer.color -= m_AlphaStep * m_Speed * Time.deltaTime;
				if (m_SpriteRenderer.color.a <= 0.7f)
				{
					m_SpriteRenderer.color = new Color(1, 1, 1, m_SpriteRenderer.color.a);
					m_IsActive = false;
					MiniGameAvalancheExtinguish.extinguishCount++;
					MiniGameAvalancheExtinguish.Check();

					m_SpriteRenderer.DOFade(0, 1);
				}
			}
		}

		public void SetActive(bool state)
		{
			m_IsActive = state;
			if (state)
			{
				m_TouchTime = Time.time;
			}
		}
	}
}

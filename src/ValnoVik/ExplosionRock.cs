/*
 * One tappable rock in a pile. A tap plays the explosion at a random rotation, hides the rock,
 * turns off its collider, wakes physics for the whole pile and counts the explosion. Init must run
 * before the first tap so the pile reference is set.
 */
using UnityEngine;

namespace ValnoVik
{
	[RequireComponent(typeof(Rigidbody2D))]
	internal sealed class ExplosionRock : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystem m_ExplosionParticle;
		private ExplosionRockPile m_Pile;

		private Rigidbody2D m_Rigidbody;
		private Collider2D m_Collider;
		private Renderer m_SpriteRenderer;

		private void Awake()
		{
			m_Rigidbody = GetComponent<Rigidbody2D>();
			m_SpriteRenderer = GetComponent<SpriteRenderer>();
			m_Collider = GetComponent<Collider2D>();
		}

		public void Init(ExplosionRockPile pile)
		{
			m_Pile = pile;
			// Re-enables the renderer and collider so a rock hidden by an earlier tap shows and can
			// be tapped again.
			m_SpriteRenderer.enabled = true;
			m_Collider.enabled = true;
		}

		public void EnableRigidbody()
		{
			m_Rigidbody.isKinematic = false;
		}

		private void OnMouseDown()
		{
			// The rotation builds up across taps because Rotate applies relative to the current
			// orientation.
			m_ExplosionParticle.transform.Rotate(new Vector3(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180)));
			m_ExplosionParticle.Play();

			m_SpriteRenderer.enabled = false;
			m_Collider.enabled = false;

			m_Pile.EnableRigidbody();

			m_Pile.explosionsCount++;
			DG.Tweening.DOVirtual.DelayedCall(1f, () => MiniGameLandslideExtinguish.DisableRock(m_Collider));
		}
	}
}

/*
 * Plays the victory sequence through the single instance set in Awake. It plays a sound, shows the
 * container and loops a fly-up animation while the skeleton moves to local y -1 over 3 seconds.
 * When the move ends it loops an idle animation and runs the callback if one was given.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using OBTAVEL;


namespace ValnoVik
{
	internal sealed class Congratulations : MonoBehaviour
	{
		private static Congratulations instance;
			
		
		[SerializeField] private Transform m_Container;
		[SerializeField] private SkeletonAnimation m_Animation;
		
		[SerializeField] private ParticleSystem[] m_Particles;
		
		private void Awake()
		{
			instance = this;
		}

		public static void Show(TweenCallback callback)
		{
			AudioController.PlaySound("victory", StreamGroup.FX);
			instance.m_Container.gameObject.SetActive(true);
			instance.m_Animation.state.SetAnimation (0, "FlyingUp", true);
			// The move runs on its own, so the particle loop below starts in the same call, not
			// when the move completes.
			instance.m_Animation.transform.DOLocalMoveY (-1, 3).OnComplete (delegate {
				instance.m_Animation.state.SetAnimation (0, "Idle", true);
				if (callback != null) 
				{
					callback ();
				}
			});

			for (var i = 0; i < instance.m_Particles.Length; i++) {
				instance.m_Particles[i].Play ();
			}
		
		}

	}

}

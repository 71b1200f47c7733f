using OBTAVEL;
using UnityEngine;

namespace ValnoVik
{
	/// <summary>
	/// Pipes mini-game: builds its grid at start; when the grid is won the pieces panel hides and
	/// NextLevel leads to the target scene.
	/// </summary>
	internal sealed class MiniGameRefillPipes : MonoBehaviour
	{
		public static MiniGameRefillPipes instance;

		[SerializeField] private PipeGrid m_Grid;
		[SerializeField] private Scenes m_TargetScene;

		private void Awake()
		{
			instance = this;
		}

		private void Start()
		{
			m_Grid.Build();
		}

		public void HidePanel()
		{
			m_Grid.DisablePipesPanel();

			NextLevel.Show(() =>
			{
				AudioControllerBase.Release(true);
				SceneLoader.SwitchToScene(m_TargetScene);
			});
		}
	}
}

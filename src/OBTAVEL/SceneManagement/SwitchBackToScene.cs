/*
 * Switches to the chosen scene when Escape is pressed. It registers with KeyListener while enabled
 * and removes its handler from KeyListener.OnKeyPressed when disabled.
 */
using UnityEngine;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.SceneManagement
{
	[DisallowMultipleComponent]
	[AddComponentMenu("Miscellaneous/Switch Back To Scene", 100)]
	public class SwitchBackToScene : MonoBehaviour
	{
		[Header("Call change scene on press Escape")]
		public Scenes target_scene;

        private void OnEnable()
		{
			KeyListener.AddKey(KeyCode.Escape, ProcessKey);
		}

		private void OnDisable()
		{
			KeyListener.OnKeyPressed -= ProcessKey;
		}

		public void ProcessKey(KeyCode key)
		{
			if (key == KeyCode.Escape)
			{
				Action();
			}
		}

		public void Action()
		{
			SceneLoader.SwitchToScene(target_scene);
		}
	}
}

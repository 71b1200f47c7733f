// Stand-in for the Unity engine (UnityEngine): the orthographic Camera and Camera.main. Written from what the game calls.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => World.AllLive().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Screen pixels (z: distance in front of the camera) to the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var local = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
        }
    }
}

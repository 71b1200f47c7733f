/*
 * Gives the main camera's visible rectangle in world units: the height is twice the orthographic
 * size, the width scales that height by the screen's aspect, and the edges are the camera's x and
 * y plus or minus half of each.
 */
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The main camera's view in world units (orthographic camera).
    /// </summary>
    public static class GetScreen
    {
        public static float height { get { return Camera.main.orthographicSize * 2f; } }

        public static float width { get { return height * Screen.width / Screen.height; } }

        public static float left { get { return Camera.main.transform.position.x - width / 2f; } }

        public static float right { get { return Camera.main.transform.position.x + width / 2f; } }

        public static float top { get { return Camera.main.transform.position.y + height / 2f; } }

        public static float bottom { get { return Camera.main.transform.position.y - height / 2f; } }
    }
}

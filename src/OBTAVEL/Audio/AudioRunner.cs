using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// Runs the plays' coroutines; its object holds the groups' objects.
    /// </summary>
    internal class AudioRunner : MonoBehaviour
    {
    }
}

// Every scene of the game, by name, with the builder that creates what its scene file holds.
using UnityEngine;

namespace Host
{
    public static class SceneRegistry
    {
        public static void RegisterAll()
        {
        }
    }
}

using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// The scenes of the game, by the names the scenes are loaded under.
    /// </summary>
    public enum Scenes
    {
        None,
        NULL,
        MainMenu,
        Office,
        GameAvalanche,
        GameAvalancheExtinguish,
        GameFloodExtinguish,
        GameForestExtinguish,
        GameLandslideExtinguish,
        GameVolcanoExtinguish,
        GameRefillMirrors,
        GameRefillPipes,
        GameRefillWires,
        GameSlice,
        GameSliceRock,
        HomeADSBox,
        PurchaseMeNew,
        RateMeScene,
    }

    public static class ScenesSetExtension
    {
        /// <summary>
        /// Adds the scene's name to a set of scene names.
        /// </summary>
        public static bool Add(this HashSet<string> set, Scenes scene)
        {
            return set.Add(scene.ToString());
        }
    }
}

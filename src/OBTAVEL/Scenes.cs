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
}

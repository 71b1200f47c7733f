// The wires mini-game: the pipes scene with a WireGrid, which leads to the landslide when done.
using OBTAVEL;
using ValnoVik;

namespace Host.Builders
{
    public static class GameRefillWires
    {
        public static void Build() => GameRefillPipes.Board<WireGrid>("Wire", Scenes.GameLandslideExtinguish);
    }
}

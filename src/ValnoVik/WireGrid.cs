/*
 * A PipeGrid whose Won doesn't call the base version: it releases audio and switches straight to
 * the landslide-extinguish game scene.
 */
#pragma warning disable CS0649

using BonusSystem;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.Popularity;
using OBTAVEL.Shared;
using OBTAVEL.Shared.AdsDependency;
using OBTAVEL.Tutorial;
using UnityEngine;

namespace ValnoVik
{
    [DisallowMultipleComponent]
    internal sealed class WireGrid : PipeGrid
    {
        public override void Won()
        {

            AudioController.Release();

            SceneLoader.SwitchToScene(Scenes.GameLandslideExtinguish);
        }
    }
}

// Stand-in for the Spine runtime (namespace Spine): a skeleton instance, its current skin and tint colour. Written from what the game calls.
using System;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        Color color = Color.white;
        public Skeleton(SkeletonData data) => Data = data;
        public SkeletonData Data { get; }
        /// <summary>The current skin; null until one is set.</summary>
        public Skin Skin { get; private set; }
        public void SetSkin(string skinName) => Skin = Data.Skins.Find(s => s.Name == skinName) ?? throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
        public Color GetColor() => color;
        public void SetColor(Color color) => this.color = color;
    }
}

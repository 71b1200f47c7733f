// Stand-in for the Spine runtime (namespace Spine): skeleton data, animations and skins as names and lengths. Written from what the game calls.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>A clip of the skeleton: its name and length in seconds.</summary>
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; }
    }

    public class Skin
    {
        public Skin(string name) => Name = name;
        public string Name { get; }
    }

    /// <summary>The animations and skins of one skeleton.</summary>
    public class SkeletonData
    {
        internal readonly List<Animation> animations = new List<Animation>();
        public List<Skin> Skins { get; } = new List<Skin>();
        /// <summary>Null when the skeleton has no clip of that name.</summary>
        public Animation FindAnimation(string name) => animations.Find(a => a.Name == name);
    }
}

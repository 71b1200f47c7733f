// Stand-in for the Spine runtime (namespace Spine.Unity): the skeleton data asset, filled with placeholder clip names, lengths and skins by whoever builds the scene. Written from what the game calls.
namespace Spine.Unity
{
    /// <summary>Placeholder art: a scene builder adds the clips and skins the scripts play. An asset (an engine Object), so copies of a component share it.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        readonly SkeletonData data = new SkeletonData();
        public void AddAnimation(string name, float duration) => data.animations.Add(new Animation(name, duration));
        public void AddSkin(string name) => data.Skins.Add(new Skin(name));
        public SkeletonData GetSkeletonData(bool quiet) => data;
    }
}

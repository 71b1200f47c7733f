using System.Collections.Generic;
using Spine;
using UnityEngine;

/// <summary>
/// Random helpers and extensions that the game calls from any namespace.
/// </summary>
public static class CustomExtensions
{
    public static bool RandomBool()
    {
        return Random.Range(0, 2) == 0;
    }

    /// <summary>
    /// The value with a random sign, e.g. 1 gives 1 or -1.
    /// </summary>
    public static int SetRandomSign(int value)
    {
        return RandomBool() ? value : -value;
    }

    /// <summary>
    /// Mirrors the object horizontally (negative x scale) or turns it back.
    /// </summary>
    public static void FlipX(this Transform transform, bool flip)
    {
        Vector3 scale = transform.localScale;
        scale.x = flip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    /// <summary>
    /// A random skin of the skeleton's data; the "default" skin only with includeDefault.
    /// </summary>
    public static string GetRandomSkinName(this Skeleton skeleton, bool includeDefault)
    {
        List<string> names = new List<string>();
        foreach (Skin skin in skeleton.Data.Skins)
        {
            if (includeDefault || skin.Name != "default")
                names.Add(skin.Name);
        }
        return names[Random.Range(0, names.Count)];
    }

    public static void SetRandomSkin(this Skeleton skeleton, bool includeDefault)
    {
        skeleton.SetSkin(skeleton.GetRandomSkinName(includeDefault));
    }
}

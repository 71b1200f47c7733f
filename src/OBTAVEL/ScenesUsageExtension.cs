/*
 * Lets a LoadableObject be marked necessary for scenes given as Scenes enum values, converting
 * them to their names for the string-set overload.
 */
using System.Collections.Generic;

namespace OBTAVEL
{
    public static class ScenesUsageExtension
    {
        public static LoadableObject SetNecessaryFor(this LoadableObject loadable, Scenes[] necessary_for_scenes)
        {
            // Once loading is done the object comes back unchanged and the array is never read.
            if (!loadable.isDone)
            {
                HashSet<string> scenes = new HashSet<string>();

                for (int i = 0; i < necessary_for_scenes.Length; i++)
                    scenes.Add(necessary_for_scenes[i].ToString());

                return loadable.SetNecessaryFor(scenes);
            }

            return loadable;
        }
    }
}

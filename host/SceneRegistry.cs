// Every scene of the game, by name: each static class of Host.Builders is one scene, named as the
// class, and its Build method creates what the scene file holds.
using System;
using UnityEngine;

namespace Host
{
    public static class SceneRegistry
    {
        public static void RegisterAll()
        {
            foreach (var type in typeof(SceneRegistry).Assembly.GetTypes())
                if (type.Namespace == "Host.Builders" && type.GetMethod("Build") is { } build)
                    Driver.RegisterScene(type.Name, (Action)Delegate.CreateDelegate(typeof(Action), build));
        }
    }
}

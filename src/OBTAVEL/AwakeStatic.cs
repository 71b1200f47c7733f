using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Marks a static method with no parameters that runs at start-up, before the first scene.
    /// A type's marked methods run until one of them reports the type Done.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AwakeStatic : Attribute
    {
        private static readonly HashSet<Type> done = new HashSet<Type>();

        /// <param name="async">Every marked method here runs at start-up either way; none waits
        /// on another.</param>
        public AwakeStatic(bool async = false)
        {
        }

        /// <summary>
        /// Reports that the type's static start-up is done.
        /// </summary>
        public static void Done(Type type)
        {
            done.Add(type);
        }

        /// <summary>
        /// The engine calls this before the first scene, and again after each world reset.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void RunAll()
        {
            done.Clear();

            foreach (Type type in typeof(AwakeStatic).Assembly.GetTypes().OrderBy(t => t.FullName))
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.IsDefined(typeof(AwakeStatic)) && !done.Contains(type))
                        method.Invoke(null, null);
        }
    }
}

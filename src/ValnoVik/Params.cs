/*
 * Wraps a caller's name-to-object dictionary and reads typed values from it, casting present
 * entries and returning null or default(T) for missing names.
 */
using System.Collections.Generic;

namespace ValnoVik
{
    sealed class Params
    {
        Dictionary<string, object> m_ParamsDictionary = new Dictionary<string, object>();

        public Params(Dictionary<string, object> parametters)
        {
            // Keeps the caller's dictionary instance, so later changes to it show through.
            m_ParamsDictionary = parametters;
        }

        public T Get<T>(string name) where T : class
        {
            // A stored value of another type throws InvalidCastException instead of returning
            // null.
            if (m_ParamsDictionary.ContainsKey(name))
                return (T)m_ParamsDictionary[name];
            else
                return null;
        }

        /// <summary>
        /// Unboxing needs the exact type: an int stored and read as float throws.
        /// </summary>
        public T GetStruct<T>(string name) where T : struct
        {
            if(m_ParamsDictionary.ContainsKey(name))
                return (T)m_ParamsDictionary[name];
            return default(T);
        }
    }
}

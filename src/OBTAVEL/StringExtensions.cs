using System;

namespace OBTAVEL
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum value of that name, or the fallback when the string names none.
        /// </summary>
        public static T ToEnum<T>(this string value, T fallback) where T : struct, Enum
        {
            return Enum.TryParse(value, false, out T result) && Enum.IsDefined(typeof(T), result) ? result : fallback;
        }
    }
}

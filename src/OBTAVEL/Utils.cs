using Random = UnityEngine.Random;

namespace OBTAVEL
{
    /// <summary>
    /// Array helpers; each can be called as Utils.X(array) or as array.X().
    /// </summary>
    public static class Utils
    {
        public static T GetRandomElement<T>(this T[] array)
        {
            return array[Random.Range(0, array.Length)];
        }

        /// <summary>
        /// Puts the elements in random order. With copy the given array is left as it is and a
        /// shuffled copy is returned; otherwise the array itself is shuffled and returned.
        /// </summary>
        public static T[] Shuffle<T>(this T[] array, bool copy)
        {
            T[] result = copy ? (T[])array.Clone() : array;
            for (int i = result.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T tmp = result[i];
                result[i] = result[j];
                result[j] = tmp;
            }
            return result;
        }

        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }
    }
}

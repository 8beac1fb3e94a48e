using System.Collections.Generic;
using System.Globalization;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Cached number strings, so labels updated every frame make no garbage.
    /// </summary>
    public static class StringPool
    {
        private static readonly Dictionary<int, string> SimpleNumbers = new Dictionary<int, string>();

        public static string GetSimpleNumber(int number)
        {
            string text;
            if (!SimpleNumbers.TryGetValue(number, out text))
            {
                text = number.ToString(CultureInfo.InvariantCulture);
                SimpleNumbers.Add(number, text);
            }

            return text;
        }
    }
}

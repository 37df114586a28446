using System;
using System.Collections.Generic;

namespace SyreRex.Infrastructural
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// One item a line, for message boxes.
        /// </summary>
        public static string ListToString(this IEnumerable<string> items)
        {
            return string.Join(Environment.NewLine, items);
        }
    }
}

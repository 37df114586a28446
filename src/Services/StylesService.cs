/*
 * Returns the fixed list of four paragraph style names, each paired with a numeric id, that the
 * add-in offers.
 */
using SyreRex.DataObjects;
using System.Collections.Generic;

namespace SyreRex.Services
{
    public class StylesService
    {
        public static IEnumerable<StyleData> GetList()
        {
            return new List<StyleData>
            {
                new StyleData(1, "Heading 1"),
                new StyleData(2, "Heading 2"),
                new StyleData(3, "Heading 3"),
                new StyleData(4, "Normal")
            };
        }
    }
}

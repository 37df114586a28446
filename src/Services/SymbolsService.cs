/*
 * Returns the fixed set of Greek letters, mathematical signs and unit strings that can be
 * inserted, each with a display name, sorted by that name. Several entries hold marked-up text
 * such as "kN/m^2" or "σ_'" rather than one character.
 */
using SyreRex.DataObjects;
using System.Linq;
using System.Collections.Generic;

namespace SyreRex.Services
{
    public class SymbolsService
    {
        public static IEnumerable<SymbolData> GetList()
        {
            var symbols = new List<SymbolData>
            {
                new SymbolData(1, "alpha", "α"),
                new SymbolData(2, "beta", "β"),
                new SymbolData(2, "gamma", "γ"),
                new SymbolData(2, "oneindig", "∞"),
                new SymbolData(2, "plus-minus", "±"),
                new SymbolData(2, "sommatie-teken", "∑"),
                new SymbolData(2, "doorsnede", "∅"),
                new SymbolData(2, "sigma", "σ"),
                new SymbolData(2, "sigma loodrecht", "σ_'"),
                new SymbolData(2, "sigma evenwijdig", "σ_''"),
                new SymbolData(2, "kN/m1", "kN/m"),
                new SymbolData(2, "kN/m2", "kN/m^2"),
                new SymbolData(2, "N/mm2", "N/mm^2")
            };

            // Sorting uses the display name, so "alpha" comes before "beta" and "doorsnede",
            // whatever their ids.
            return symbols.OrderBy(x => x.Name).ToList();
        }
    }
}

/*
 * Adds a Symbol string to an id and name; the parameterless constructor leaves all three unset.
 */
using SyreRex.Interfaces;

namespace SyreRex.DataObjects
{
    public class SymbolData : IdNameData
    {


        public SymbolData()
        {
        }

        public SymbolData(int id, string name, string symbol) : base(id, name)
        {
            Symbol = symbol;
        }

        public string Symbol { get; set; }
    }
}

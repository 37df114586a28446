/*
 * Adds a Name to the Id of IdData; the parameterless constructor leaves Name null.
 */
using SyreRex.Interfaces;

namespace SyreRex.DataObjects
{
    public class IdNameData : IdData, IIdNameData
    {
        public IdNameData()
        {
        }

        public IdNameData(int id, string name) : base(id)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}

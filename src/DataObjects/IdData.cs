/*
 * Holds an integer Id, which the parameterless constructor leaves at zero.
 */
using SyreRex.Interfaces;

namespace SyreRex.DataObjects
{
    public class IdData : IIdData
    {
        public IdData()
        {
        }

        public IdData(int id)
        {
            Id = id;
        }

        public int Id { get; set; }
    }
}

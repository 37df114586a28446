/*
 * Adds a settable Name to the integer Id of IIdData.
 */
namespace SyreRex.Interfaces
{
    public interface IIdNameData : IIdData
    {
        string Name { get; set; }
    }
}

/*
 * Gives a data object a settable integer Id.
 */
namespace SyreRex.Interfaces
{
    public interface IIdData
    {
        int Id { get; set; }
    }
}

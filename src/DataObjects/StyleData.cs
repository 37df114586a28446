namespace SyreRex.DataObjects
{
    /// <summary>
    /// A Word style, by its built-in name.
    /// </summary>
    public class StyleData : IdNameData
    {
        public StyleData(int id, string name) : base(id, name)
        {
        }
    }
}

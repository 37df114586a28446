/*
 * Pairs an id and name with a path string.
 */
using System.IO;
using SyreRex.Interfaces;

namespace SyreRex.DataObjects
{
    public class QuickTextData : IdNameData
    {
        public string Path { get; set; }
    }
}

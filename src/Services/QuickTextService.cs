/*
 * Lists the files in a quick text folder under the user's documents folder, one entry per file,
 * sorted by name. When the folder is absent an empty list is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyreRex.DataObjects;

namespace SyreRex.Services
{
    public class QuickTextService
    {
        public static IEnumerable<QuickTextData> GetList()
        {
            // Ids follow the order in which the folder listing returns the files, before sorting,
            // so they need not match positions in the sorted result.
            var cnt = 0;
            var folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Consts.BelnonixStructuralAnalysis, Consts.QuickText);

            if (Directory.Exists(folderPath))
            {
                var files = Directory.GetFiles(folderPath);

                return files
                    .Select(x => new QuickTextData { Id = cnt++, Name = Path.GetFileNameWithoutExtension(x), Path = Path.Combine(folderPath, x) })
                    .Where(x => !string.IsNullOrEmpty(x.Name))
                    .OrderBy(x => x.Name)
                    .ToList();
            }
            else
            {
                return new List<QuickTextData>();
            }
        }
    }
}

/*
 * Upgrades documents saved with version 1.14, whose variables separate paths with ';', to the
 * current path separator. The fix runs only when the document's major and minor version is 1.14
 * and at least one variable value contains ';'. It then replaces every ';' in every variable value
 * with Consts.PathSplitterSymbol.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using Version = System.Version;

namespace SyreRex.Services.VersionFixes.VersionSpecificFixes
{
    /// <summary>
    /// The variables of version 1_14 form files containted a ';' to split the paths
    /// </summary>
    public class VersionFix1000_v1_14_PathSeparatorReplacement : VersionFix
    {
        private static Version fileVersion1_14 = Version.Parse("1.14");
        public static string PathSplitterSymbol_1_14 = ";";
        protected override int id => 1000;

        private bool VariablesContainsPathSplitterConvention1_14(IEnumerable<Variable> variables)
        {
            foreach (var variable in variables)
            {
                // One match is enough to require the fix for the whole document.
                if (variable.Value.Contains(PathSplitterSymbol_1_14))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool NeedsFix()
        {
            // Version 1.14.2 with a value "a;b" qualifies; version 1.15 never does, whatever its
            // values contain.
            return (Version.EqualsToMinor(fileVersion1_14) && VariablesContainsPathSplitterConvention1_14(_variables));
        }

        public override void ApplyFix()
        {
            foreach (var variable in _variables)
            {
                // Every variable is rewritten, not only the one that matched, so "a;b;c" gets both
                // separators replaced.
                variable.Value = variable.Value.Replace(PathSplitterSymbol_1_14, Consts.PathSplitterSymbol);
            }
        }
    }
}

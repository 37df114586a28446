// Stand-in for the Belnonix Liggers program (twdlg.exe), which is not here. It does the work of the
// two command lines the add-in gives it, from the calculation file it is handed:
//   /w /rtf [/KENW] /i="file" /o="list"   creates the file when it is missing, writes an RTF made from
//                                          it and lists that RTF's path in the list file;
//   /rtf "file" "out.rtf"                  writes that RTF to out.rtf.
using System;
using System.IO;
using System.Linq;

namespace Twdlg
{
    static class Program
    {
        static int Main(string[] args)
        {
            string input = Option(args, "/i="), list = Option(args, "/o=");
            if (input != null && list != null)
            {
                if (!File.Exists(input))
                {
                    File.WriteAllText(input, "Liggers berekening " + Path.GetFileNameWithoutExtension(input) + Environment.NewLine);
                }
                string rtf = Path.ChangeExtension(list, ".rtf");
                WriteRtf(input, rtf);
                File.WriteAllText(list, rtf + Environment.NewLine);
                return 0;
            }

            int rtfSwitch = Array.IndexOf(args, "/rtf");
            if (rtfSwitch >= 0 && args.Length > rtfSwitch + 2)
            {
                WriteRtf(args[rtfSwitch + 1], args[rtfSwitch + 2]);
                return 0;
            }

            Console.Error.WriteLine("twdlg /w /rtf [/KENW] /i=\"file\" /o=\"list\"  |  twdlg /rtf \"file\" \"out.rtf\"");
            return 1;
        }

        static string Option(string[] args, string name)
        {
            return args.FirstOrDefault(a => a.StartsWith(name, StringComparison.OrdinalIgnoreCase))?.Substring(name.Length).Trim('"');
        }

        /// <summary>
        /// One RTF paragraph for each line of the calculation file.
        /// </summary>
        static void WriteRtf(string input, string output)
        {
            var paragraphs = File.ReadAllLines(input).Select(line => line.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}"));
            File.WriteAllText(output, @"{\rtf1\ansi " + string.Join(@"\par ", paragraphs) + @"\par}");
        }
    }
}

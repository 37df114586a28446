/*
 * Describes one application and checks or stops its process by executable name.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;

namespace SyreRex.DataObjects
{
    public class ApplicationData : IdNameData
    {
        public string Description { get; set; }
        public string ConfigKey { get; set; }
        public string Directory { get; set; }
        public string UserSettingsDirectory { get; set; }
        public string ExeName { get; set; }
        public string Extension { get; set; }
        public bool IsInstalled { get; set; }
        public string FullPath
        {
            get
            {
                // Reading FullPath adds a missing trailing backslash to Directory itself:
                // Directory "C:\Apps" with ExeName "Calc" gives "C:\Apps\Calc.exe" and leaves
                // Directory as "C:\Apps\".
                if (!(Directory?.EndsWith("\\") ?? false))
                    Directory += "\\";
                return Directory + ExeName + ".exe";
            }
        }

        public bool IsReadyToStart ()
        {
            if (Directory is null || Directory == string.Empty) return false;
            return IsInstalled && File.Exists(FullPath);
        }

        private Process GetRunningProcess ()
        {
            // Processes are matched on ExeName, which carries no ".exe". With several matches only
            // the first is used, so Stop kills one process.
            IEnumerable<Process> processes = Process.GetProcessesByName(ExeName);
            return processes.FirstOrDefault();
        }

        public bool IsRunning()
        {
            return (GetRunningProcess() != null);
        }

        public void Stop()
        {
            GetRunningProcess()?.Kill();
        }
    }
}

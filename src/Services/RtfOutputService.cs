/*
 * Runs the application for a calculation file with /rtf arguments, waits until it exits and
 * returns the path of the RTF it was told to write. The path is kept for DeleteOutputFile, so
 * CreateOutputFile must come first and one instance serves one export at a time.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SyreRex.Services
{
    public class RtfOutputService
    {
        /// <summary>
        /// Cleared by the polling loop or by the Exited handler, whichever sees the exit first.
        /// </summary>
        bool _inProcess;
        string _rtfOutputFile;

        public string CreateOutputFile(string filepath)
        {
            _rtfOutputFile = string.Empty;
            var application = ApplicationsService.GetBelnonixApplication(filepath);
            // An unknown application, or one that is not ready, gives an empty string, which
            // callers treat as nothing to import.
            if (application?.IsReadyToStart() == true)
            {
                var rtfoutputfilepath = FileService.CreateTemporaryRtfOutputFile(System.IO.Path.GetFileName(filepath));
                var arguments = FileService.CreateRtfOutputArgument(filepath, rtfoutputfilepath);
                using (Process p = Process.Start(application.FullPath, arguments))
                {
                    p.EnableRaisingEvents = true;
                    p.Exited += P_Exited;
                    _inProcess = true;
                    // The loop polls every 10 ms and blocks the calling thread until the process
                    // ends. The path is returned whether or not the file was written.
                    while (_inProcess)
                    {                    
                        p.Refresh();
                        Thread.Sleep(10);
                        if (p.HasExited)
                        {
                            _inProcess = false;
                            _rtfOutputFile = rtfoutputfilepath;                        
                            return rtfoutputfilepath;
                        }
                    }
                }
                // The Exited event can end the loop before HasExited is seen; the program has
                // exited all the same.
                _rtfOutputFile = rtfoutputfilepath;
                return rtfoutputfilepath;
            }
            else
                return string.Empty;
        }

        public void DeleteOutputFile()
        {
            File.Delete(_rtfOutputFile);
        }

        void P_Exited(object sender, System.EventArgs e)
        {
            _inProcess = false;
        }
    }
}

/*
 * Opens help files by starting the external "hh" program, and keeps the process it started last in
 * a shared static field. Each ShowHelp call checks that the file exists, builds the argument and
 * goes through CallHelp, which first ends and disposes the previous process.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DORVODOR.CoreLib
{
    public static class HelpWorkaround
    {
        private static string helpExe = "hh";
        private static string NO_HELP_MESSAGE = "No help file specified. Cannot open help.";

        private static Process _lastProcess;

        public static void ShowHelp(string file)
        {
            if (!File.Exists(file))
            {
                throw new InvalidOperationException(NO_HELP_MESSAGE);
            }

            CallHelp(file);
        }

        public static void ShowHelp(string file, string topic)
        {
            if (!File.Exists(file))
            {
                throw new InvalidOperationException(NO_HELP_MESSAGE);
            }

            if (String.IsNullOrEmpty(topic))
            {
                ShowHelp(file);
                return;
            }

            // For file "a.chm" and topic "b.htm" the argument becomes "a.chm::b.htm".
            string fullTopic = String.Format("{0}::{1}", file, topic);

            CallHelp(fullTopic);
        }

        #region Helpers
        private static void CallHelp(string fileArg)
        {
            KillLastHelp();
            _lastProcess = Process.Start(helpExe, fileArg);
        }

        private static void KillLastHelp()
        {
            if ((_lastProcess != null) && !_lastProcess.HasExited)
            {
                _lastProcess.Kill();
            }
            // Disposal runs whether or not the process had already exited, and the field is
            // cleared so a later call starts from nothing.
            if (_lastProcess != null)
            {
                _lastProcess.Dispose();
                _lastProcess = null;
            }
        }
        #endregion 
    }
}

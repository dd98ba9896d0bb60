/*
 * Locates installed Python 2.5, 2.6 and 2.7 interpreters by probing fixed candidate paths and
 * reports, for each version, the path found, whether it exists and its bitness. A lazily created
 * singleton fills the candidate lists. Each Python2xInformation getter asks FindPythonFilename for
 * the first existing path and, only when one is found, passes it to FindBitness, which maps the
 * BitnessHelpers result to PythonBitness. Nothing is cached, so every property read checks the
 * file system again.
 */
using System;
using System.Collections.Generic;

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Result of one lookup; as built by PythonHelpers, Filename is empty and Bitness is Unknown
    /// whenever Exists is false.
    /// </summary>
    public class PythonInformation
    {
        public PythonInformation(string filename, bool exists, PythonBitness bitness)
        {
            Filename = filename;
            Exists = exists;
            Bitness = bitness;
        }
        public bool Exists { get; private set; }
        public PythonBitness Bitness { get; private set; }
        public string Filename { get; private set; }
    }


    public class PythonHelpers
    {
        /// <summary>
        /// Candidate paths per version, checked in list order; they are static but filled by the
        /// private constructor, so they stay null until Instance is first read.
        /// </summary>
        static List<String> _known25Locations;
        static List<String> _known26Locations;
        static List<String> _known27Locations;


        private static PythonHelpers _instance;
        private PythonHelpers()
        {
            _known25Locations = new List<string>() { @"C:\Python25\python.exe" };
            _known26Locations = new List<string>() { @"C:\Python26\python.exe", @"C:\Program Files (x86)\python.exe" };
            _known27Locations = new List<string>() { @"C:\Python27\python.exe" };
        }
        public static PythonHelpers Instance
        {
            get
            {
                // Both the null check and the creation run under _lock, so concurrent first reads
                // build only one instance.
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new PythonHelpers();
                    }
                }
                return _instance;
            }
        }

        public PythonInformation Python25Information
        {
            get
            {
                string filename = FindPython25Filename();
                bool exists = !string.IsNullOrEmpty(filename);
                // Bitness is probed only for a found file; an empty filename yields Unknown
                // without reading any executable.
                var info = new PythonInformation(filename, exists, exists ? FindBitness(filename) : PythonBitness.Unknown);
                return info;
            }
        }
        public PythonInformation Python26Information
        {
            get
            {
                string filename = FindPython26Filename();
                bool exists = !string.IsNullOrEmpty(filename);
                var info = new PythonInformation(filename, exists, exists ? FindBitness(filename) : PythonBitness.Unknown);
                return info;
            }
        }
        public PythonInformation Python27Information
        {
            get
            {
                string filename = FindPython27Filename();
                bool exists = !string.IsNullOrEmpty(filename);
                var info = new PythonInformation(filename, exists, exists ? FindBitness(filename) : PythonBitness.Unknown);
                return info;
            }
        }

        private PythonBitness FindBitness(string filename)
        {
            var type = BitnessHelpers.GetBitnessOfExecutableFile(filename);
            // Only the 32-bit and 64-bit results map to a known bitness; any other value becomes
            // Unknown.
            switch (type)
            {
                case BitnessHelpers.BinaryType.SCS_32BIT_BINARY:
                    return PythonBitness.x86;
                case BitnessHelpers.BinaryType.SCS_64BIT_BINARY:
                    return PythonBitness.x64;
                default:
                    return PythonBitness.Unknown;
            }
        }


        private string FindPython25Filename()
        {
            return FindPythonFilename(_known25Locations);
        }
        private string FindPython26Filename()
        {
            return FindPythonFilename(_known26Locations);
        }
        private string FindPython27Filename()
        {
            return FindPythonFilename(_known27Locations);
        }
        /// <summary>
        /// Returns the first candidate that exists, so earlier entries win; for 2.6, C:\Python26 is
        /// preferred over the Program Files path. Returns an empty string, not null, when none
        /// exists.
        /// </summary>
        private string FindPythonFilename(IEnumerable<string> potentialFilenames)
        {
            string filename = "";
            foreach (var potential in potentialFilenames)
            {
                if (System.IO.File.Exists(potential))
                {
                    filename = potential;
                    break;
                }
            }
            return filename;
        }

        private static object _lock = new Object();
    }
}

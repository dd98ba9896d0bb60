/*
 * Tests for platform helpers: finding the running executable, resolving help settings from config
 * and a parent, starting the help viewer, locating a Python install, and reading an executable's
 * bitness from its PE header. The Python and bitness tests share WritePEImage, which writes a
 * minimal image that differs only in the optional header's magic. The help viewer test uses
 * reflection to read a private static field and inspect the last process started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DORVODOR.CoreLib.Stub;
using Xunit;

namespace DORVODOR.CoreLib.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void ApplicationPathIsTheRunningExecutable()
        {
            Assert.True(File.Exists(Helpers.GetApplicationPath()));
        }

        [Fact]
        public void HelpInfoReadsItsConfigAndFillsTheRestFromItsParent()
        {
            var config = new StubConfig();
            config.AddValue("helproot", "/help");
            config.AddValue("helpfile", "guide.chm");
            config.AddValue("helptopic", "intro.htm");

            // The parent reads its file from the helpfile key. It also holds the helproot and
            // helptopic values that the child inherits below.
            var parent = new HelpInfo(config);
            // The child sets only filepath, so ResolveUpwards keeps child.chm and takes rootdir
            // and topic from the parent.
            var info = new HelpInfo { filepath = "child.chm" }.ResolveUpwards(parent);

            Assert.Equal("guide.chm", parent.filepath);
            Assert.Equal("/help", info.rootdir);
            Assert.Equal("child.chm", info.filepath);
            Assert.Equal("intro.htm", info.topic);
        }

        [Fact]
        public void ShowHelpStartsTheViewerForAnExistingFileOnly()
        {
            var file = Path.GetTempFileName();
            try
            {
                // Process.Start throws when the viewer hh can't be started.
                HelpWorkaround.ShowHelp(file, "intro.htm");
                // The launched process is read from the private static field _lastProcess, so
                // renaming that field breaks this test.
                var viewer = (Process)typeof(HelpWorkaround).GetField("_lastProcess", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The viewer receives the file and the topic joined by "::".
                Assert.Equal(file + "::intro.htm", viewer.StartInfo.Arguments);
                viewer.WaitForExit();
                Assert.Equal(0, viewer.ExitCode);
            }
            finally
            {
                File.Delete(file);
            }
            // The file has been deleted by now, so both overloads, with and without a topic, are
            // expected to throw InvalidOperationException instead of starting the viewer.
            Assert.Throws<InvalidOperationException>(() => HelpWorkaround.ShowHelp(file, "intro.htm"));
            Assert.Throws<InvalidOperationException>(() => HelpWorkaround.ShowHelp(file));
        }

        [Fact]
        public void PythonInformationIsTheFirstKnownLocationAndItsBitness()
        {
            // Off Windows, a path with backslashes is one file name in the current directory.
            const string location = @"C:\Python27\python.exe";
            // The test expects magic 0x20b to be reported as x64.
            WritePEImage(location, 0x20b);
            try
            {
                var info = PythonHelpers.Instance.Python27Information;
                Assert.True(info.Exists);
                Assert.Equal(location, info.Filename);
                Assert.Equal(PythonBitness.x64, info.Bitness);
            }
            finally
            {
                File.Delete(location);
            }

            // No file exists for Python25Information, so Exists is false and bitness stays
            // Unknown.
            var none = PythonHelpers.Instance.Python25Information;
            Assert.False(none.Exists);
            Assert.Equal(PythonBitness.Unknown, none.Bitness);
        }

        [Fact]
        public void BitnessIsReadFromThePEHeader()
        {
            var file = Path.GetTempFileName();
            try
            {
                // The test expects magic 0x10b to map to SCS_32BIT_BINARY.
                WritePEImage(file, 0x10b);
                Assert.Equal(BitnessHelpers.BinaryType.SCS_32BIT_BINARY, BitnessHelpers.GetBitnessOfExecutableFile(file));
                File.WriteAllText(file, "#!/bin/sh\n");
                // Text without the MZ signature gives Unknown, and so does a bare MZ with nothing
                // after it.
                Assert.Equal(BitnessHelpers.BinaryType.Unknown, BitnessHelpers.GetBitnessOfExecutableFile(file));
                File.WriteAllText(file, "MZ");
                Assert.Equal(BitnessHelpers.BinaryType.Unknown, BitnessHelpers.GetBitnessOfExecutableFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // An MZ header pointing at 0x40, the PE signature there, a blank COFF header and the optional header's magic.
        private static void WritePEImage(string path, ushort magic)
        {
            // The PE signature takes 4 bytes and the COFF header 20, so the magic sits at 0x40 + 4
            // + 20 = 0x58 and the image ends two bytes later at 0x5A.
            var image = new byte[0x5A];
            image[0] = (byte)'M';
            image[1] = (byte)'Z';
            image[0x3C] = 0x40;
            image[0x40] = (byte)'P';
            image[0x41] = (byte)'E';
            // The magic is stored low byte first, so 0x20b is written as 0x0b then 0x02.
            image[0x58] = (byte)magic;
            image[0x59] = (byte)(magic >> 8);
            File.WriteAllBytes(path, image);
        }
    }
}

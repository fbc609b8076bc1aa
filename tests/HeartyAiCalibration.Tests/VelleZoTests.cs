/*
 * Tests helpers from the VelleZo namespace: StrToken's splitting on a set of delimiter characters,
 * BritetorFunc's replace, its recursive folder copy and its lookup of the default mail program's
 * executable path in the registry.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VelleZo;
using Xunit;

namespace HeartyAiCalibration.Tests
{
    public class VelleZoTests
    {
        [Fact]
        public void StrTokenSkipsRunsOfMixedDelimiters()
        {
            StrToken token = new StrToken(",;a,;,b;c");
            // The leading run ",;" yields one empty token, while the run ",;," between a and b
            // yields none.
            Assert.Equal("", token.GetNext(",;"));
            Assert.Equal("a", token.GetNext(",;"));
            // NextStr and PreStr hold one delimiter character, here ",", not the whole run ",;,".
            Assert.Equal(",", token.NextStr);
            Assert.Equal("b", token.GetNext(",;"));
            Assert.Equal(",", token.PreStr);
            Assert.Equal("c", token.GetNext(",;"));
            // Past the last token GetNext gives null, not an empty string.
            Assert.Null(token.GetNext(",;"));
        }

        [Fact]
        public void ReplaceRestartsPastTheInsertedText()
        {
            // The search resumes after each inserted "ab", so its "a" is not replaced again and
            // the call ends.
            Assert.Equal("abab", BritetorFunc.Replace("aa", "a", "ab"));
        }

        [Fact]
        public void CopyDirectoryCopiesSubfolders()
        {
            string root = Path.Combine(Path.GetTempPath(), "VelleZoCopy" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(root, "source");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "top.txt"), "top");
            File.WriteAllText(Path.Combine(source, "sub", "inner.txt"), "inner");
            try
            {
                // dest does not exist beforehand; the copy creates it and its sub folder.
                BritetorFunc.CopyDirectory(source, Path.Combine(root, "dest"));
                Assert.Equal("top", File.ReadAllText(Path.Combine(root, "dest", "top.txt")));
                Assert.Equal("inner", File.ReadAllText(Path.Combine(root, "dest", "sub", "inner.txt")));
            }
            finally
            {
                // Deleting root removes both the source and the copy.
                Directory.Delete(root, true);
            }
        }

        [Theory]
        [InlineData("\"C:\\Mail\\mailer.exe\" /mailurl:%1")]
        [InlineData("C:\\Mail\\mailer.exe /mailurl:%1")]
        public void DefaultMailerIsReadFromTheRegistry(string command)
        {
            //OSのバージョンで読むキーが変わるので両方書く
            using (RegistryKey client = Registry.CurrentUser.CreateSubKey("SoftWare\\Clients\\mail"))
            {
                // The current user's default mail client name points to the machine-wide Clients
                // key that holds its open command.
                client.SetValue("", "HeartyAiTestMailer");
            }
            using (RegistryKey open = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Clients\\mail\\HeartyAiTestMailer\\shell\\open\\command"))
            {
                open.SetValue("", command);
            }
            using (RegistryKey mailto = Registry.ClassesRoot.CreateSubKey("mailto\\shell\\open\\command"))
            {
                mailto.SetValue("", command);
            }
            try
            {
                // Both quoted and unquoted commands give the bare exe path, without quotes or the
                // /mailurl:%1 argument.
                Assert.Equal("C:\\Mail\\mailer.exe", BritetorFunc.GetDefaultMailerExePath());
            }
            finally
            {
                // The cleanup deletes the whole mailto key tree under ClassesRoot, not only the
                // value set above.
                Registry.CurrentUser.DeleteSubKeyTree("SoftWare\\Clients\\mail");
                Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Clients\\mail\\HeartyAiTestMailer");
                Registry.ClassesRoot.DeleteSubKeyTree("mailto");
            }
        }
    }
}

/*
 * Checks that CData.UpdateLink writes the program's folder to Calibration.Inf in code page 932 and
 * registers .CalData under the current user's Classes key so that opening such a file runs
 * HeartyAiCalibration.exe with the file path. A second call from the same folder writes neither
 * the file nor the registry.
 */
using System.IO;
using System.Reflection;
using HeartyAiCalibration;
using Microsoft.Win32;
using Xunit;

namespace HeartyAiCalibration.Tests
{
    public class LinkTests
    {
        [Fact]
        public void UpdateLinkRegistersCalDataOnceForThisFolder()
        {
            string inf = CData.HeartyAiFolder + "\\Calibration.Inf";
            string exeFolder = Path.GetDirectoryName(typeof(CData).Assembly.Location);
            // With no Inf file, the first call must write both the file and the registry keys.
            File.Delete(inf);

            CData.UpdateLink();

            Assert.Equal(exeFolder, File.ReadAllText(inf, System.Text.Encoding.GetEncoding(932)).TrimEnd('\r', '\n'));
            using (RegistryKey ext = Registry.CurrentUser.OpenSubKey("Software\\Classes\\.CalData"))
            {
                Assert.Equal("HeartyAiCaribration.CalData", ext.GetValue(""));
            }
            using (RegistryKey command = Registry.CurrentUser.OpenSubKey("Software\\Classes\\HeartyAiCaribration.CalData\\shell\\open\\command"))
            {
                Assert.Equal("\"" + exeFolder + "\\HeartyAiCalibration.exe\" \"%1\"", command.GetValue(""));
            }

            //同じフォルダからの二回目は何も書かない
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\.CalData");
            // With the extension key gone, any registry rewrite would show up again, and the sleep
            // lets a rewritten Inf get a later write time.
            System.DateTime written = File.GetLastWriteTimeUtc(inf);
            System.Threading.Thread.Sleep(20);

            CData.UpdateLink();

            Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\Classes\\.CalData"));
            Assert.Equal(written, File.GetLastWriteTimeUtc(inf));
        }
    }
}

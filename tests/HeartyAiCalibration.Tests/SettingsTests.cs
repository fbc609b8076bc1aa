/*
 * Checks how CData.LoadOptionData turns a settings file written through COptionFile into static
 * settings: each key reaching its field, clamping and rounding of the click settings, the
 * StartTiming to NextTick mapping, the MoveKind fallback and the filtering of picture names to
 * existing PNG files. CData is shared static state, so each test loads what it checks and the
 * tests run one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HeartyAiCalibration;
using Xunit;

//CData は静的な設定を共有するので、テストを並べて走らせない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HeartyAiCalibration.Tests
{
    public class SettingsTests
    {
        //COptionFile.Save で書いた .calData を CData.LoadOptionData で読む
        internal static void Load(params string[] keyValues)
        {
            // Arguments alternate key and value, so their count must be even; every value is saved
            // as text, as in a settings file.
            COptionFile of = new COptionFile();
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                of.SetValue(keyValues[i], keyValues[i + 1]);
            }
            string fn = Path.GetTempFileName();
            try
            {
                of.Save(fn);
                // The file is deleted right after, so LoadOptionData must read all it needs during
                // this call.
                CData.LoadOptionData(fn);
            }
            finally
            {
                File.Delete(fn);
            }
        }

        [Fact]
        public void EachKeyReachesItsField()
        {
            // Values are stored text: "-1" reads as true for UseGuideLine, MoveKind is the enum
            // index ("2" is both), and StartTiming uses short codes such as "30s".
            Load("UseGuideLine", "-1", "InnerPoint", "13", "EdgePoint", "coner", "StartTiming", "30s",
                "ClickNinsikiInterval", "15", "PositioningEndClickCount", "2", "CalibrationCancelClickCount", "4",
                "CalibrationPointSize", "80", "MoveInterval", "3", "RoutateCount", "2", "MoveKind", "2");

            Assert.True(CData.UseGuideLine);
            Assert.Equal(E_InnerPoint.Point13, CData.InnerPoint);
            Assert.Equal(E_EdgePoint.corner, CData.EdgePoint);
            Assert.Equal(E_StarTiming.after_30Second, CData.StartTiming);
            Assert.Equal(30, CData.NextTick);
            Assert.Equal(15, CData.ClickNinsikiInterval);
            Assert.Equal(2, CData.PositioningEndClickCount);
            Assert.Equal(4, CData.CalibrationCancelClickCount);
            Assert.Equal(80, CData.CalibrationPointSize);
            Assert.Equal(3, CData.MoveInterval);
            Assert.Equal(2, CData.RoutateCount);
            Assert.Equal(E_MoveKind.both, CData.MoveKind);
        }

        [Fact]
        public void ClickCountsAreClampedAndTheIntervalIsRoundedToFive()
        {
            // The interval 17 becomes 15, a multiple of five; 0 clicks rise to the minimum 1 and 9
            // fall to the maximum 5.
            Load("ClickNinsikiInterval", "17", "PositioningEndClickCount", "0", "CalibrationCancelClickCount", "9");
            Assert.Equal(15, CData.ClickNinsikiInterval);
            Assert.Equal(1, CData.PositioningEndClickCount);
            Assert.Equal(5, CData.CalibrationCancelClickCount);

            Load("ClickNinsikiInterval", "2", "PositioningEndClickCount", "8", "CalibrationCancelClickCount", "-1");
            // The interval 2 rises to the lowest value 5; 8 clicks fall to 5 and -1 rises to 1, so
            // both click counts stay within 1 to 5.
            Assert.Equal(5, CData.ClickNinsikiInterval);
            Assert.Equal(5, CData.PositioningEndClickCount);
            Assert.Equal(1, CData.CalibrationCancelClickCount);

            // 99 is capped at 20, a two-second hold as MainWindow times it (ClickNinsikiInterval *
            // 100 ms).
            Load("ClickNinsikiInterval", "99");
            Assert.Equal(20, CData.ClickNinsikiInterval);
        }

        [Theory]
        [InlineData("10s", E_StarTiming.after_10Second, 10)]
        [InlineData("1m", E_StarTiming.after_1Minute, 60)]
        [InlineData("2m", E_StarTiming.after_2Minute, 120)]
        [InlineData("click", E_StarTiming.after_click, 0)]
        [InlineData("now", E_StarTiming.not_wait, -1)]
        public void StartTimingSetsNextTick(string stored, E_StarTiming timing, int nextTick)
        {
            // MainWindow starts its countdown only for a positive NextTick, so "click" and "now"
            // both skip it.
            Load("StartTiming", stored);
            Assert.Equal(timing, CData.StartTiming);
            Assert.Equal(nextTick, CData.NextTick);
        }

        [Fact]
        public void MoveKindOutsideTheListFallsBackToZoom()
        {
            // MoveKind is read as the enum index; 7 names no member and falls back to zoom.
            Load("MoveKind", "1");
            Assert.Equal(E_MoveKind.rotate, CData.MoveKind);
            Load("MoveKind", "7");
            Assert.Equal(E_MoveKind.zoom, CData.MoveKind);
        }

        [Fact]
        public void ImageNamesWithoutAPngAreDroppedAndTheRestArePicked()
        {
            // The test PNGs go into the program's own ImageFolder, so they are deleted in finally.
            Directory.CreateDirectory(CData.ImageFolder);
            string cat = CData.ImageFolder + "\\TestCat.png";
            string dog = CData.ImageFolder + "\\TestDog.png";
            File.WriteAllBytes(cat, new byte[] { 1 });
            File.WriteAllBytes(dog, new byte[] { 1 });
            try
            {
                // Names are comma-separated and without extension; TestMissing has no PNG and is
                // dropped, leaving the full paths of the other two in listed order.
                Load("UsedCalibrationImageFiles", "TestCat,TestMissing,TestDog");
                List<string> used = (List<string>)typeof(CData)
                    .GetField("UsedCaribrationImageFiles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.Equal(new[] { cat, dog }, used);
                // The pick is one of the kept files; which one is not fixed.
                Assert.Contains(CData.GetCalibrationImageFileName(), new[] { cat, dog });
            }
            finally
            {
                File.Delete(cat);
                File.Delete(dog);
            }

            // With both files deleted no listed name survives, so the default picture's path is
            // returned.
            Load("UsedCalibrationImageFiles", "TestCat");
            Assert.EndsWith("\\DefaultCalibrationImage.png", CData.GetCalibrationImageFileName());
        }
    }
}

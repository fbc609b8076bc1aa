/*
 * Checks the calibration point layout that CalibrationViewModel.SetCalibrationPoint builds from
 * the InnerPoint and EdgePoint settings, reading its private static CalibrationPoints array by
 * reflection. Edge points come first, then inner points, in normalized screen coordinates.
 */
using System.Reflection;
using System.Windows;
using HeartyAiCalibration;
using Xunit;

namespace HeartyAiCalibration.Tests
{
    public class LayoutTests
    {
        //設定を読んでキャリブレーションポイントを割り当て、ビューモデルが持つ配列を返す
        private Point[] Layout(string innerPoint, string edgePoint)
        {
            SettingsTests.Load("InnerPoint", innerPoint, "EdgePoint", edgePoint);
            CalibrationViewModel.SetCalibrationPoint();
            return (Point[])typeof(CalibrationViewModel)
                .GetField("CalibrationPoints", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void CornersThenFiveInnerPoints()
        {
            Assert.Equal(new[]
            {
                new Point(0.99, 0.01), new Point(0.01, 0.01), new Point(0.01, 0.99), new Point(0.99, 0.99),
                new Point(0.50, 0.50), new Point(0.90, 0.10), new Point(0.10, 0.10), new Point(0.10, 0.90), new Point(0.90, 0.90),
            }, Layout("5", "coner"));
        }

        [Fact]
        public void LeftAndRightEdgesThenThirteenInnerPoints()
        {
            Point[] points = Layout("13", "lr3");
            // lr3 puts 6 edge points ahead of the 13 inner ones, so points[5] is the last edge
            // point and points[6], the centre, the first inner one.
            Assert.Equal(6 + 13, points.Length);
            Assert.Equal(new Point(0.01, 0.99), points[5]);
            Assert.Equal(new Point(0.50, 0.50), points[6]);
            Assert.Equal(new Point(0.70, 0.70), points[18]);
        }
    }
}

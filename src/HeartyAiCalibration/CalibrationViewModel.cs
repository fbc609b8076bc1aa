/*
 * Runs an eye-tracker calibration screen for WPF. SetCalibrationPoint builds a static list of
 * normalized target points from the CData settings, edge targets first and then inner ones. The
 * constructor connects to the tracker through a chain of asynchronous callbacks that start
 * calibration and then show the positioning guide. Continue then starts stepping the dot through
 * the points; each finished dot animation submits one point, and its callback either advances the
 * index or computes and stops the calibration, ending in Finished, CalibrationFailed or Error.
 * Tracker callbacks arrive off the UI thread and are passed to the dispatcher before state changes
 * or PropertyChanged events. Gaze samples meanwhile drive the eye markers and the too-close or
 * too-far status.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Tobii.Gaze.Core;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using Point = System.Windows.Point;

namespace HeartyAiCalibration
{
    /// <summary>
    /// The view binds to this class. Stage and the other properties have private setters, so every
    /// change below must raise PropertyChanged itself for the view to follow.
    /// </summary>
    public class CalibrationViewModel : ICalibrationViewModel, INotifyPropertyChanged, IDisposable
    {
        //--------------  キャリブレーションポイント  ------------
        private const double CalibrationNearLimit = 0.30;
        /// <summary>
        /// Both limits serve two roles: they are the 0.30/0.70 screen coordinates in several point
        /// layouts, and they are the near/far thresholds on the track-box Z value in
        /// SetEyePositions. Changing them moves the targets and the distance warnings together.
        /// </summary>
        private const double CalibrationFarLimit = 0.70;

        //GetHbitmapで作ったGDIビットマップの解放
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        //BitmapからBitmapSourceを作り、途中のGDIビットマップを解放する
        private static BitmapSource ToBitmapSource(Bitmap bmp)
        {
            // GetHbitmap allocates a GDI bitmap that the managed Bitmap does not own. It is
            // released with DeleteObject once the WPF BitmapSource has been built from it, so each
            // call leaves no GDI handle behind.
            IntPtr hbmp = bmp.GetHbitmap();
            BitmapSource bms = Imaging.CreateBitmapSourceFromHBitmap(hbmp, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hbmp);
            return bms;
        }
        /// <summary>
        /// Static, so it is shared by every instance and must be filled by SetCalibrationPoint
        /// before StartCalibration or CalibrationDotPosition reads it. Its order is the order in
        /// which the dot visits the targets: all edge points first, then the inner points.
        /// </summary>
        private static Point[] CalibrationPoints;
        /// <summary>
        /// Dispatcher of the UI thread; tracker callbacks use it to reach bound properties and the
        /// ObservableCollection.
        /// </summary>
        private Dispatcher _dispatcher;
        private Action _exitAction;
        /// <summary>
        /// Stays null if the URL cannot be resolved or the tracker cannot be created, and is set
        /// back to null by Dispose.
        /// </summary>
        private IEyeTracker _tracker;
        //呼び出しかたにより、キャリブレーションポイントはかわる
        public static void SetCalibrationPoint()
        {
            // The two counts are worked out separately and added, so the array is sized exactly
            // for the edge block followed by the inner block.
            int InnerPointsCount;
            int EdgePointsCount = 0;
            //中点キャリブレーションポイント数を決める
            switch (CData.InnerPoint)
            {
                case E_InnerPoint.Point5:
                    InnerPointsCount = 5;
                    break;
                case E_InnerPoint.Point9:
                    InnerPointsCount = 9;
                    break;
                case E_InnerPoint.Point13:
                    // Thirteen is the 3×3 grid on 0.10/0.50/0.90 plus four diagonal points at the
                    // 0.30/0.70 limits.
                    InnerPointsCount = 9 + 4;
                    break;
                case E_InnerPoint.Point25:
                    // Twenty-five is the centre, 16 points around the 0.10/0.90 square (five per
                    // side, corners shared) and 8 points around the 0.30/0.70 square.
                    InnerPointsCount = 9 + 4 + 12;
                    break;
                default:
                    InnerPointsCount = 9;
                    break;
            }
            //周辺キャリブレーションポイント数を決める
            switch (CData.EdgePoint)
            {
                case E_EdgePoint.none:  //周辺見の追跡なし
                    EdgePointsCount = 0;
                    break;
                case E_EdgePoint.corner:    //四隅を追跡する
                    EdgePointsCount = 4;
                    break;
                case E_EdgePoint.LR3://左右辺を3点追跡する
                    EdgePointsCount = 3 * 2;
                    break;
                case E_EdgePoint.LR5://左右辺を5点追跡する
                    EdgePointsCount = 5 * 2;
                    break;
                case E_EdgePoint.LR7://左右辺を7点追跡する
                    EdgePointsCount = 7 * 2;
                    break;
                case E_EdgePoint.TB3://上下辺を3点追跡する
                    EdgePointsCount = 3 * 2;
                    break;
                case E_EdgePoint.TB5://上下辺を5点追跡する
                    EdgePointsCount = 5 * 2;
                    break;
                case E_EdgePoint.TB7://上下辺を7点追跡する
                    EdgePointsCount = 7 * 2;
                    break;
                case E_EdgePoint.both3://上下辺左右辺を高効率で追跡する
                    // Eight is the four corners plus the midpoint of each side.
                    EdgePointsCount = 8;
                    break;
                case E_EdgePoint.both5://上下辺左右辺を間隔をひろくして追跡する
                    // Each side has five points, but the four corners are shared by two sides, so
                    // 5×4 minus 4 gives 16.
                    EdgePointsCount = 5 * 4 - 4;
                    break;
                case E_EdgePoint.both7://上下辺左右辺を間隔をひろくして追跡する
                    // Seven points per side with shared corners: 7×4 minus 4 gives 24.
                    EdgePointsCount = 7 * 4 - 4;
                    break;
                default:
                    EdgePointsCount = 0;
                    break;
            }
            //全体のキャリブレーションポイント数
            int CalibPointCount = InnerPointsCount + EdgePointsCount;
            //キャリブレーションポイントを割り当て
            CalibrationPoints = new Point[CalibPointCount];
            // n is the write cursor. Each edge branch advances it by exactly the count chosen
            // above so the inner block starts right after it; a layout whose number of writes
            // differs from its count would overflow the array or leave slots unset.
            int n = 0;
            //周辺点の割当
            if (CData.EdgePoint == E_EdgePoint.corner)
            {
                //４隅を追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Coordinates are fractions of the screen, with y growing downward, and 0.01/0.99
                // keep the dot just inside the edges. The order is top-right, top-left,
                // bottom-left, bottom-right.
                CalibrationPoints[n + 1] = new Point(0.01, 0.01);
                CalibrationPoints[n + 2] = new Point(0.01, 0.99);
                CalibrationPoints[n + 3] = new Point(0.99, 0.99);
                n += 4;
            }
            else if (CData.EdgePoint == E_EdgePoint.LR3)
            {
                //左右辺を3点追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Right edge from top to bottom, then left edge from top to bottom.
                CalibrationPoints[n + 1] = new Point(0.99, 0.50);
                CalibrationPoints[n + 2] = new Point(0.99, 0.99);
                CalibrationPoints[n + 3] = new Point(0.01, 0.01);
                CalibrationPoints[n + 4] = new Point(0.01, 0.50);
                CalibrationPoints[n + 5] = new Point(0.01, 0.99);
                n += 6;
            }
            else if (CData.EdgePoint == E_EdgePoint.LR5)
            {
                //左右辺を5点追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                CalibrationPoints[n + 1] = new Point(0.99, 0.25);
                CalibrationPoints[n + 2] = new Point(0.99, 0.50);
                CalibrationPoints[n + 3] = new Point(0.99, 0.75);
                CalibrationPoints[n + 4] = new Point(0.99, 0.99);
                CalibrationPoints[n + 5] = new Point(0.01, 0.01);
                CalibrationPoints[n + 6] = new Point(0.01, 0.25);
                CalibrationPoints[n + 7] = new Point(0.01, 0.50);
                CalibrationPoints[n + 8] = new Point(0.01, 0.75);
                CalibrationPoints[n + 9] = new Point(0.01, 0.99);
                n += 10;
            }
            else if (CData.EdgePoint == E_EdgePoint.LR7)
            {
                //左右辺を7点追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Each edge uses y = 0.01, 0.10, 0.30, 0.50, 0.70, 0.90, 0.99, with the middle
                // values taken from the near/far limits.
                CalibrationPoints[n + 1] = new Point(0.99, 0.10);
                CalibrationPoints[n + 2] = new Point(0.99, CalibrationNearLimit);
                CalibrationPoints[n + 3] = new Point(0.99, 0.50);
                CalibrationPoints[n + 4] = new Point(0.99, CalibrationFarLimit);
                CalibrationPoints[n + 5] = new Point(0.99, 0.90);
                CalibrationPoints[n + 6] = new Point(0.99, 0.99);
                CalibrationPoints[n + 7] = new Point(0.01, 0.01);
                CalibrationPoints[n + 8] = new Point(0.01, 0.10);
                CalibrationPoints[n + 9] = new Point(0.01, CalibrationNearLimit);
                CalibrationPoints[n + 10] = new Point(0.01, 0.50);
                CalibrationPoints[n + 11] = new Point(0.01, CalibrationFarLimit);
                CalibrationPoints[n + 12] = new Point(0.01, 0.90);
                CalibrationPoints[n + 13] = new Point(0.01, 0.99);
                n += 14;
            }
            else if (CData.EdgePoint == E_EdgePoint.TB3)
            {
                //上下辺を3点追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Top edge from right to left, then bottom edge from right to left.
                CalibrationPoints[n + 1] = new Point(0.50, 0.01);
                CalibrationPoints[n + 2] = new Point(0.01, 0.01);
                CalibrationPoints[n + 3] = new Point(0.99, 0.99);
                CalibrationPoints[n + 4] = new Point(0.50, 0.99);
                CalibrationPoints[n + 5] = new Point(0.01, 0.99);
                n += 6;
            }
            else if (CData.EdgePoint == E_EdgePoint.TB5)
            {
                //上下辺を5点追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                CalibrationPoints[n + 1] = new Point(0.75, 0.01);
                CalibrationPoints[n + 2] = new Point(0.50,  0.01);
                CalibrationPoints[n + 3] = new Point(0.25,  0.01);
                CalibrationPoints[n + 4] = new Point(0.01,  0.01);
                CalibrationPoints[n + 5] = new Point(0.99,  0.99);
                CalibrationPoints[n + 6] = new Point(0.75,  0.99);
                CalibrationPoints[n + 7] = new Point(0.50,  0.99);
                CalibrationPoints[n + 8] = new Point(0.25,  0.99);
                CalibrationPoints[n + 9] = new Point(0.01,  0.99);
                n += 10;
            }
            else if (CData.EdgePoint == E_EdgePoint.TB7)
            {
                //上下辺を7点追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                CalibrationPoints[n + 1] = new Point(0.90,  0.01);
                CalibrationPoints[n + 2] = new Point(CalibrationFarLimit,  0.01);
                CalibrationPoints[n + 3] = new Point(0.50,  0.01);
                CalibrationPoints[n + 4] = new Point(CalibrationNearLimit,  0.01);
                CalibrationPoints[n + 5] = new Point(0.10,  0.01);
                CalibrationPoints[n + 6] = new Point(0.01,  0.01);
                CalibrationPoints[n + 7] = new Point(0.99,  0.99);
                CalibrationPoints[n + 8] = new Point(0.90,  0.99);
                CalibrationPoints[n + 9] = new Point(CalibrationFarLimit,  0.99);
                CalibrationPoints[n + 10] = new Point(0.50,  0.99);
                CalibrationPoints[n + 11] = new Point(CalibrationNearLimit,  0.99);
                CalibrationPoints[n + 12] = new Point(0.10,  0.99);
                CalibrationPoints[n + 13] = new Point(0.01,  0.99);
                n += 14;
            }
            else if (CData.EdgePoint == E_EdgePoint.both3)
            {
                //上下辺左右辺を高効率で追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Walks the border counter-clockwise from the top-right corner, so consecutive
                // targets are neighbours and the dot never crosses the screen: top edge leftward,
                // left edge down, bottom edge rightward, then the right midpoint.
                CalibrationPoints[n + 1] = new Point(0.50, 0.01);
                CalibrationPoints[n + 2] = new Point(0.01, 0.01);
                CalibrationPoints[n + 3] = new Point(0.01, 0.50);
                CalibrationPoints[n + 4] = new Point(0.01, 0.99);
                CalibrationPoints[n + 5] = new Point(0.50, 0.99);
                CalibrationPoints[n + 6] = new Point(0.99, 0.99);
                CalibrationPoints[n + 7] = new Point(0.99, 0.50);
                n += 8;
            }
            else if (CData.EdgePoint == E_EdgePoint.both5)
            {
                //上下辺左右辺を間隔をひろくして追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Same counter-clockwise walk as both3 at quarter spacing; the top-right corner is
                // not repeated at the end, which keeps the total at 16.
                CalibrationPoints[n + 1] = new Point(0.75, 0.01);
                CalibrationPoints[n + 2] = new Point(0.50, 0.01);
                CalibrationPoints[n + 3] = new Point(0.25, 0.01);
                CalibrationPoints[n + 4] = new Point(0.01, 0.01);
                CalibrationPoints[n + 5] = new Point(0.01, 0.25);
                CalibrationPoints[n + 6] = new Point(0.01, 0.50);
                CalibrationPoints[n + 7] = new Point(0.01, 0.75);
                CalibrationPoints[n + 8] = new Point(0.01, 0.99);
                CalibrationPoints[n + 9] = new Point(0.25, 0.99);
                CalibrationPoints[n + 10] = new Point(0.50, 0.99);
                CalibrationPoints[n + 11] = new Point(0.75, 0.99);
                CalibrationPoints[n + 12] = new Point(0.99, 0.99);
                CalibrationPoints[n + 13] = new Point(0.99, 0.75);
                CalibrationPoints[n + 14] = new Point(0.99, 0.50);
                CalibrationPoints[n + 15] = new Point(0.99, 0.25);
                n += 16;
            }
            else if (CData.EdgePoint == E_EdgePoint.both7)
            {
                //上下辺左右辺を画面いっばいまで追跡する
                CalibrationPoints[n] = new Point(0.99, 0.01);
                // Counter-clockwise walk with the seven-step spacing; the block ends at (0.99,
                // 0.10) because the starting corner is already entry n.
                CalibrationPoints[n + 1] = new Point(0.90, 0.01);
                CalibrationPoints[n + 2] = new Point(CalibrationFarLimit, 0.01);
                CalibrationPoints[n + 3] = new Point(0.50, 0.01);
                CalibrationPoints[n + 4] = new Point(CalibrationNearLimit, 0.01);
                CalibrationPoints[n + 5] = new Point(0.10, 0.01);
                CalibrationPoints[n + 6] = new Point(0.01, 0.01);

                CalibrationPoints[n + 7] = new Point(0.01, 0.10);
                CalibrationPoints[n + 8] = new Point(0.01, CalibrationNearLimit);
                CalibrationPoints[n + 9] = new Point(0.01, 0.50);
                CalibrationPoints[n + 10] = new Point(0.01, CalibrationFarLimit);
                CalibrationPoints[n + 11] = new Point(0.01, 0.90);
                CalibrationPoints[n + 12] = new Point(0.01, 0.99);

                CalibrationPoints[n + 13] = new Point(0.10, 0.99);
                CalibrationPoints[n + 14] = new Point(CalibrationNearLimit, 0.99);
                CalibrationPoints[n + 15] = new Point(0.50, 0.99);
                CalibrationPoints[n + 16] = new Point(CalibrationFarLimit, 0.99);
                CalibrationPoints[n + 17] = new Point(0.90, 0.99);
                CalibrationPoints[n + 18] = new Point(0.99, 0.99);

                CalibrationPoints[n + 19] = new Point(0.99, 0.90);
                CalibrationPoints[n + 20] = new Point(0.99, CalibrationFarLimit);
                CalibrationPoints[n + 21] = new Point(0.99, 0.50);
                CalibrationPoints[n + 22] = new Point(0.99, CalibrationNearLimit);
                CalibrationPoints[n + 23] = new Point(0.99, 0.10);
                n += 24;
            }
            //間の点の割当
            if (CData.InnerPoint == E_InnerPoint.Point5)
            {
                //キャリブレーションポイントを５点
                CalibrationPoints[n] = new Point(0.50, 0.50);
                // The centre is entered first, then the four points of the 0.10/0.90 square.
                CalibrationPoints[n + 1] = new Point(0.90, 0.10);
                CalibrationPoints[n + 2] = new Point(0.10, 0.10);
                CalibrationPoints[n + 3] = new Point(0.10, 0.90);
                CalibrationPoints[n + 4] = new Point(0.90, 0.90);

            }
            else if (CData.InnerPoint == E_InnerPoint.Point9)
            {
                //キャリブレーションポイントを9点
                CalibrationPoints[n] = new Point(0.50, 0.50);
                // Centre first, then the 0.10/0.50/0.90 ring walked counter-clockwise from the
                // top-right.
                CalibrationPoints[n + 1] = new Point(0.9, 0.10);
                CalibrationPoints[n + 2] = new Point(0.5, 0.10);
                CalibrationPoints[n + 3] = new Point(0.10, 0.10);
                CalibrationPoints[n + 4] = new Point(0.10, 0.50);
                CalibrationPoints[n + 5] = new Point(0.10, 0.90);
                CalibrationPoints[n + 6] = new Point(0.50, 0.90);
                CalibrationPoints[n + 7] = new Point(0.90, 0.90);
                CalibrationPoints[n + 8] = new Point(0.90, 0.50);
            }
            else if (CData.InnerPoint == E_InnerPoint.Point13)
            {
                //キャリブレーションポイントを13点
                CalibrationPoints[n] = new Point(0.50, 0.50);
                CalibrationPoints[n + 1] = new Point(0.90, 0.10);
                CalibrationPoints[n + 2] = new Point(0.50, 0.10);
                CalibrationPoints[n + 3] = new Point(0.10, 0.10);
                CalibrationPoints[n + 4] = new Point(0.10, 0.50);
                CalibrationPoints[n + 5] = new Point(0.10, 0.90);
                CalibrationPoints[n + 6] = new Point(0.50, 0.90);
                CalibrationPoints[n + 7] = new Point(0.90, 0.90);
                CalibrationPoints[n + 8] = new Point(0.90, 0.50);
                // The first nine match the Point9 layout; the four extra points form a square at
                // the 0.30/0.70 limits.
                CalibrationPoints[n + 9] = new Point(CalibrationFarLimit, CalibrationNearLimit);
                CalibrationPoints[n + 10] = new Point(CalibrationNearLimit, CalibrationNearLimit);
                CalibrationPoints[n + 11] = new Point(CalibrationNearLimit, CalibrationFarLimit);
                CalibrationPoints[n + 12] = new Point(CalibrationFarLimit, CalibrationFarLimit);
            }
            else if (CData.InnerPoint == E_InnerPoint.Point25)
            {
                //キャリブレーションポイントを25点
                CalibrationPoints[n] = new Point(0.5, 0.5);
                // Centre, then the outer 0.10/0.90 ring counter-clockwise in five steps per side,
                // then the inner 0.30/0.70 ring.
                CalibrationPoints[n + 1] = new Point(0.90, 0.10);
                CalibrationPoints[n + 2] = new Point(CalibrationFarLimit, 0.10);
                CalibrationPoints[n + 3] = new Point(0.50, 0.10);
                CalibrationPoints[n + 4] = new Point(CalibrationNearLimit, 0.10);
                CalibrationPoints[n + 5] = new Point(0.10, 0.10);
                CalibrationPoints[n + 6] = new Point(0.10, CalibrationNearLimit);
                CalibrationPoints[n + 7] = new Point(0.10, 0.50);
                CalibrationPoints[n + 8] = new Point(0.10, CalibrationFarLimit);
                CalibrationPoints[n + 9] = new Point(0.10, 0.90);
                CalibrationPoints[n + 10] = new Point(CalibrationNearLimit, 0.90);
                CalibrationPoints[n + 11] = new Point(0.50, 0.90);
                CalibrationPoints[n + 12] = new Point(CalibrationFarLimit, 0.90);
                CalibrationPoints[n + 13] = new Point(0.90, 0.90);
                CalibrationPoints[n + 14] = new Point(0.90, CalibrationFarLimit);
                CalibrationPoints[n + 15] = new Point(0.90, 0.50);
                CalibrationPoints[n + 16] = new Point(0.90, CalibrationNearLimit);

                CalibrationPoints[n + 17] = new Point(CalibrationFarLimit, CalibrationNearLimit);
                CalibrationPoints[n + 18] = new Point(0.50, CalibrationNearLimit);
                CalibrationPoints[n + 19] = new Point(CalibrationNearLimit, CalibrationNearLimit);
                CalibrationPoints[n + 20] = new Point(CalibrationNearLimit, 0.50);

                CalibrationPoints[n + 21] = new Point(CalibrationNearLimit, CalibrationFarLimit);
                CalibrationPoints[n + 22] = new Point(0.50, CalibrationFarLimit);
                CalibrationPoints[n + 23] = new Point(CalibrationFarLimit, CalibrationFarLimit);
                CalibrationPoints[n + 24] = new Point(CalibrationFarLimit, 0.50);
            }

        }
        //--------------  ガイドラインポイント  ------------
        private  Point NowGuidePoint = new Point(SystemParameters.PrimaryScreenWidth / 2, SystemParameters.PrimaryScreenHeight / 2);
        /// <summary>
        /// Both guide points are screen pixels, not fractions, and both start at the screen centre.
        /// UpdateGuideLine copies Now into Last before it recomputes Now from the current dot.
        /// </summary>
        private Point LastGuidePoint = new Point(SystemParameters.PrimaryScreenWidth / 2, SystemParameters.PrimaryScreenHeight / 2);

        /// <summary>
        /// eyeTrackerUrl is either the literal "--auto", which asks the library for a connected
        /// tracker, or a URI string. On either failure the Stage becomes Error and the method
        /// returns before InitializeEyeTracker, so _tracker stays null.
        /// </summary>
        public CalibrationViewModel(Dispatcher dispatcher, string eyeTrackerUrl, Action exitAction)
        {
            // The marker file is written only when its directory already exists, and Dispose
            // deletes it again. Its encoding is taken from code page 932.
            if (Directory.Exists("c:\\heartyladder"))
            {
                FileStream fs = File.Open("c:\\heartyladder\\calibrating.inf", FileMode.Create);
                StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding(932));
                sw.WriteLine("ing");
                sw.Close();
                fs.Close();
                fs.Dispose();
            }
            _dispatcher = dispatcher;
            _exitAction = exitAction;
            // No PropertyChanged is raised for this first Stage; nothing can subscribe before the
            // constructor returns.
            this.Stage = Stage.Initializing;
            ContinueCommand = new ActionCommand(Continue);
            // Exit goes straight to the caller's action, whatever the Stage, while Continue only
            // exits from Finished or Error.
            ExitCommand = new ActionCommand(exitAction);
            EyePositions = new ObservableCollection<Point>();
            Uri url;
            if (eyeTrackerUrl == "--auto")
            {
                url = new EyeTrackerCoreLibrary().GetConnectedEyeTracker();
                if (url == null)
                {
                    this.Stage = Stage.Error;
                    ErrorMessage = "No eye tracker found.";
                    // Only the auto-detect path clears this static flag; an invalid URL leaves it
                    // unchanged.
                    OKTracker = false;
                    return;
                }
            }
            else
            {
                try
                {
                    url = new Uri(eyeTrackerUrl);
                }
                catch (UriFormatException)
                {
                    this.Stage = Stage.Error;
                    ErrorMessage = "Invalid eye tracker URL.";
                    return;
                }
            }
            // Connection continues asynchronously; the callbacks below move the Stage on from
            // Initializing.
            InitializeEyeTracker(url);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Stage Stage { get; private set; }

        public ICommand ContinueCommand { get; private set; }

        public ICommand ExitCommand { get; private set; }

        public string ErrorMessage { get; private set; }

        public ObservableCollection<Point> EyePositions { get; private set; }

        public PositioningStatus PositioningStatus { get; private set; }

        /// <summary>
        /// Last must take Now's value before MakeNewPoint overwrites Now, otherwise both points
        /// would be equal and the guide would collapse. Every derived line and grid coordinate is
        /// then announced so the view re-reads them.
        /// </summary>
        public  void UpdateGuideLine()
        {
            LastGuidePoint = NowGuidePoint;
            MakeNewPoint();
            OnPropertyChanged("LineX1");
            OnPropertyChanged("LineY1");
            OnPropertyChanged("LineX2");
            OnPropertyChanged("LineY2");
            OnPropertyChanged("LineX3");
            OnPropertyChanged("LineY3");
            OnPropertyChanged("GridY");
            OnPropertyChanged("GridX");
            OnPropertyChanged("GridWidth");
        }
        /// <summary>
        /// Returns the slope of the line perpendicular to the Last→Now movement, the negative
        /// reciprocal of dy/dx. Example: Last (0,0), Now (100,50) gives dy/dx = 0.5 and a result of
        /// -2. Callers only reach this when both dx and dy are non-zero.
        /// </summary>
        private double GetKatamuki()
        {
            double dx = this.NowGuidePoint.X - LastGuidePoint.X;
            double dy = this.NowGuidePoint.Y - LastGuidePoint.Y;
            double katamuki = -1 * (1 / (dy / dx));
            return katamuki;
        }
        /// <summary>
        /// X offset of a point 10 units away along the perpendicular, 10/√(1+m²). With m = -2 it is
        /// √(1/5)×10 ≈ 4.47.
        /// </summary>
        private  double GetStartX()
        {
            double katamuki = GetKatamuki();
            double a = Math.Sqrt(1 / (1 + katamuki * katamuki)) * 10;
            return a;
        }
        /// <summary>
        /// Y offset matching GetStartX; h = +1 or -1 picks the side of the movement line. With m =
        /// -2: 1×(-2)×4.47 ≈ -8.94, so (4.47, -8.94) has length 10.
        /// </summary>
        private  double GetStartY(int h)
        {
            double katamuki = GetKatamuki();
            double startx = GetStartX();
            double a = h * katamuki * startx;
            return a;
        }
        /// <summary>
        /// Integer division: a point size of 25 gives 12.
        /// </summary>
        public  int CenterXY {
            get { return CData.CalibrationPointSize / 2; }
        }
        public  double CalibrationPointSize
        {
            get { return CData.CalibrationPointSize; }
        }
        /// <summary>
        /// CData.MoveInterval is read as whole seconds.
        /// </summary>
        public  Duration MoveInterval
        {
            get { return new Duration(new TimeSpan(0,0,CData.MoveInterval)); }
        }
        /// <summary>
        /// In rotate mode the dot starts at its full size; otherwise it starts at 3 and, it would
        /// seem, grows, though the animation itself is defined by the view.
        /// </summary>
        public  double MoveStartSize
        {
            get { return (CData.MoveKind == E_MoveKind.rotate) ? CData.CalibrationPointSize : 3; }
        }
        public  Duration MoveInterval2
        {
            get { return new Duration(new TimeSpan(0, 0, CData.MoveInterval * 2)); }
        }
        /// <summary>
        /// Full turns converted to degrees: a RoutateCount of 2 gives 720.
        /// </summary>
        public  double EndAngle
        {
            get { return CData.RoutateCount * 360; }
        }
        /// <summary>
        /// Both Grid coordinates sit 75 pixels left of and above the current dot's pixel position.
        /// </summary>
        public double GridX
        {
            get { return this.NowGuidePoint.X - 75; }
        }
        public  double GridY
        {
            get { return this.NowGuidePoint.Y - 75; }
        }
        public  double LineX1
        {
            get{return this.NowGuidePoint.X;}
        }
        public  double LineY1
        {
            get{return this.NowGuidePoint.Y;}
        }
        public double LineX2
        {
            get {
                if (CData.UseGuideLine == true)
                {
                    if (this.NowGuidePoint.X == this.LastGuidePoint.X)
                    {
                        return this.LastGuidePoint.X + 10;
                    }
                    else if (this.NowGuidePoint.Y == this.LastGuidePoint.Y)
                    {
                        return this.LastGuidePoint.X;
                    }
                    else
                    {
                        double startx = this.GetStartX() + this.LastGuidePoint.X;
                        return startx;
                    }
                }
                else
                {
                    return this.NowGuidePoint.X;
                }
            }
        }
        public double LineY2
        {
            get {
                if (CData.UseGuideLine == true)
                {
                    if (this.NowGuidePoint.X == this.LastGuidePoint.X)
                    {
                        return this.LastGuidePoint.Y;
                    }
                    else if (this.NowGuidePoint.Y == this.LastGuidePoint.Y)
                    {
                        return this.LastGuidePoint.Y + 10;
                    }
                    else
                    {
                        // GetStartY(1) pairs with the +GetStartX() used in LineX2, giving one end
                        // of the perpendicular.
                        double starty = this.GetStartY(1) + this.LastGuidePoint.Y;
                        return starty;
                    }
                }
                else
                {
                    return this.NowGuidePoint.Y;
                }
            }
       }
        public double LineX3
        {
            get {
                if (CData.UseGuideLine == true)
                {
                    if (this.NowGuidePoint.X == this.LastGuidePoint.X)
                    {
                        return this.LastGuidePoint.X - 10;
                    }
                    else if (this.NowGuidePoint.Y == this.LastGuidePoint.Y)
                    {
                        return this.LastGuidePoint.X;
                    }
                    else
                    {
                        // The negated X offset with GetStartY(-1) in LineY3 gives the mirror point
                        // on the other side of the previous dot.
                        double startx = -1 * this.GetStartX() + this.LastGuidePoint.X;
                        return startx;
                    }
                }
                else
                {
                    return this.NowGuidePoint.X;
                }
            }
        }
        public double LineY3
        {
            get {
                if (CData.UseGuideLine == true)
                {
                    if (this.NowGuidePoint.X == this.LastGuidePoint.X)
                    {
                        return this.LastGuidePoint.Y;
                    }
                    else if (this.NowGuidePoint.Y == this.LastGuidePoint.Y)
                    {
                        return this.LastGuidePoint.Y - 10;
                    }
                    else
                    {
                        double starty = this.GetStartY(-1) + this.LastGuidePoint.Y;
                        return starty;
                    }
                }
                else
                {
                    return this.NowGuidePoint.Y;
                }
            }
        }
        // 最初のキャリブレーションポイントに止まってしまうので、このポイントからスタートする
        private void MakeNewPoint()
        {
            // Converts the normalized target to pixels using the screen size truncated to int.
            // Example: (0.99, 0.01) on 1920×1080 gives (1900.8, 10.8). It reads
            // CalibrationDotPosition, so the point array must already be built.
            Point CurrentPosition = this.CalibrationDotPosition;
            int x = (int)SystemParameters.PrimaryScreenWidth;
            int y = (int)SystemParameters.PrimaryScreenHeight;
            this.NowGuidePoint = new Point(x * CurrentPosition.X, y * CurrentPosition.Y);
            return;
        }
        private int mNokoriJikan;
        /// <summary>
        /// Setting the value only announces SettingMessage, the text derived from it.
        /// </summary>
        public int NokoriJikan {
            get { return this.mNokoriJikan; }
            set {
                this.mNokoriJikan = value;
                this.OnPropertyChanged("SettingMessage");
            }
        }
        /// <summary>
        /// A positive remaining time shows the countdown text; zero or less switches to the
        /// click-count prompt built from CData.PositioningEndClickCount.
        /// </summary>
        public string SettingMessage {
            get {
                string str;
                if (this.mNokoriJikan > 0)
                {
                    str = this.mNokoriJikan.ToString() + "秒でキャリブレーションが始まります" + "　ここでマウスボタンや決定用のスイッチを押せば次に進むのを止められます";
                }
                else
                {
                    str = CData.PositioningEndClickCount.ToString() + "回クリックすればキャリブレーションに進みます";
                }
                return str;
            }
        }
        /// <summary>
        /// The view calls this once the dot has finished animating at its current target. The index
        /// only advances in OnAddCalibrationPointCompleted, so a second call before that callback
        /// would submit the same point again.
        /// </summary>
        public void CalibrationDotAnimationCompleted()
        {
            _tracker.AddCalibrationPointAsync(ToPoint2D(this.CalibrationDotPosition), this.OnAddCalibrationPointCompleted);
        }

        /// <summary>
        /// Setting _tracker to null makes a second Dispose skip the tracker. The marker file is
        /// removed whether or not the constructor created it.
        /// </summary>
        public void Dispose()
        {
            if (_tracker != null)
            {
                ((IDisposable)_tracker).Dispose();
                _tracker = null;
            }
            if (File.Exists("c:\\heartyladder\\calibrating.inf"))
            {
                File.Delete("c:\\heartyladder\\calibrating.inf");
            }
        }

        private static Point2D ToPoint2D(Point p)
        {
            return new Point2D(p.X, p.Y);
        }

        private static Point ToPoint(Point2D p)
        {
            return new Point(p.X, p.Y);
        }

        /// <summary>
        /// Stages not listed, such as Initializing, Calibration and ComputingCalibration, ignore
        /// the command. A failed calibration goes back to the positioning guide so the user can
        /// retry.
        /// </summary>
        public void Continue()
        {
            switch (this.Stage)
            {
                case Stage.PositioningGuide:
                    StartCalibration();
                    break;
                case Stage.CalibrationFailed:
                    StartPositioningGuide();
                    break;
                case Stage.Finished:
                case Stage.Error:
                    _exitAction();
                    break;
            }
        }

        /// <summary>
        /// Waits 5 s, or 2 s with not_wait, on whichever thread calls it. StartTick stores
        /// TickCount in whole seconds. With not_wait the Stage is already PositioningGuide when
        /// Continue runs, so calibration starts immediately.
        /// </summary>
        private void StartPositioningGuide()
        {
            if (CData.StartTiming != E_StarTiming.not_wait)
            {
                Thread.Sleep(5000);
            }
            else
            {
                Thread.Sleep(2000);
            }
            CData.StartTick = Environment.TickCount / 1000;
            this.Stage = Stage.PositioningGuide;
            OnPropertyChanged("Stage");
            if (CData.StartTiming == E_StarTiming.not_wait)
            {
                Continue();
            }
        }

        /// <summary>
        /// The index is reset before the notifications so the first bound position is the first
        /// target. The array must already be filled by SetCalibrationPoint.
        /// </summary>
        private void StartCalibration()
        {
            this.Stage = Stage.Calibration;
            _currentCalibrationPoint = 0;
            OnPropertyChanged("Stage");
            OnPropertyChanged("CalibrationDotPosition");
        }

        /// <summary>
        /// Handlers are attached before the event loop starts and the connection opens, so errors
        /// and gaze samples from the first moment reach them. The event loop runs on the tracker's
        /// own thread, which is why every callback below goes through the dispatcher.
        /// </summary>
        private void InitializeEyeTracker(Uri url)
        {
            try
            {
                _tracker = new EyeTracker(url);
            }
            catch (EyeTrackerException ex)
            {
                HandleError(ex.Message);
                return;
            }
            _tracker.EyeTrackerError += OnEyeTrackerError;
            _tracker.GazeData += OnGazeData;
            _tracker.RunEventLoopOnInternalThread(OnGenericOperationCompleted);
            _tracker.ConnectAsync(OnConnectCompleted);
        }

        /// <summary>
        /// Static flags shared by all instances. Neither is reset in this class once changed:
        /// OKTracker is cleared only when auto-detection finds no tracker, and TrackerError is set
        /// on any tracker error event.
        /// </summary>
        public static bool OKTracker = true;
        public static bool TrackerError = false;

        /// <summary>
        /// X is flipped (1 - x) for both eyes. An untracked eye becomes NaN, which SetEyePositions
        /// leaves out. z defaults to 1.1, above the far limit, so a sample with no tracked eye
        /// counts as far. UI work is posted with BeginInvoke so this tracker thread is not held up.
        /// </summary>
        private void OnGazeData(object sender, GazeDataEventArgs e)
        {
            var left = new Point2D(1-e.GazeData.Left.EyePositionInTrackBoxNormalized.X, e.GazeData.Left.EyePositionInTrackBoxNormalized.Y);
            var right = new Point2D(1-e.GazeData.Right.EyePositionInTrackBoxNormalized.X, e.GazeData.Right.EyePositionInTrackBoxNormalized.Y);
            double z = 1.1;
            switch (e.GazeData.TrackingStatus)
            {
                case TrackingStatus.BothEyesTracked:
                    z = (e.GazeData.Left.EyePositionInTrackBoxNormalized.Z + e.GazeData.Right.EyePositionInTrackBoxNormalized.Z) / 2.0;
                    break;
                case TrackingStatus.OnlyLeftEyeTracked:
                    z = e.GazeData.Left.EyePositionInTrackBoxNormalized.Z;
                    right = new Point2D(double.NaN, double.NaN);
                    break;
                case TrackingStatus.OnlyRightEyeTracked:
                    z = e.GazeData.Right.EyePositionInTrackBoxNormalized.Z;
                    left = new Point2D(double.NaN, double.NaN);
                    break;
                default:
                    left = right = new Point2D(double.NaN, double.NaN);
                    break;
            }
            _dispatcher.BeginInvoke((Action)(() => SetEyePositions(left, right, z)));
        }

        /// <summary>
        /// The collection is rebuilt on each sample and holds zero, one or two points. A status
        /// only turns to TooClose or TooFarOrNotDetected after four or more consecutive samples in
        /// that band (count &gt; 3); any in-range sample resets both counters. Example: three far
        /// samples still give PositionOk, and the fourth gives the too-far status.
        /// </summary>
        private void SetEyePositions(Point2D left, Point2D right, double z)
        {
            this.EyePositions.Clear();
            if (!double.IsNaN(left.X))
            {
                this.EyePositions.Add(ToPoint(left));
            }
            if (!double.IsNaN(right.X))
            {
                this.EyePositions.Add(ToPoint(right));
            }
            string str;
            if (z < CalibrationNearLimit)
            {
                str = "N";
                NearCount++;
                FarCount = 0;
            }
            else if (z >= CalibrationFarLimit)
            {
                str = "F";
                NearCount = 0;
                FarCount++;
            }
            else
            {
                str = "O";
                FarCount = 0;
                NearCount = 0;
            }
            if (str == "N" && NearCount > 3)
            {
                this.PositioningStatus = PositioningStatus.TooClose;
            }
            else if (str == "F" && FarCount > 3)
            {
                this.PositioningStatus = PositioningStatus.TooFarOrNotDetected;
            }
            else
            {
                this.PositioningStatus = PositioningStatus.PositionOk;
            }
            OnPropertyChanged("PositioningStatus");
        }

        /// <summary>
        /// Reports the error through the Stage and sets the static flag as well.
        /// </summary>
        private void OnEyeTrackerError(object sender, EyeTrackerErrorEventArgs e)
        {
            HandleError(e.Message);
            TrackerError = true;
        }

        /// <summary>
        /// Step two of the chain: a successful connection puts the tracker into calibration mode.
        /// </summary>
        private void OnConnectCompleted(ErrorCode errorCode)
        {
            if (errorCode != ErrorCode.Success)
            {
                HandleError(Tobii.Gaze.Core.ErrorMessage.GetErrorMessage(errorCode));
                return;
            }
            _tracker.StartCalibrationAsync(OnStartCalibrationCompleted);
        }

        /// <summary>
        /// Invoke blocks this tracker thread until StartPositioningGuide returns, including its
        /// sleep. Tracking starts only afterward, so gaze samples begin once the guide is showing.
        /// </summary>
        private void OnStartCalibrationCompleted(ErrorCode errorCode)
        {
            if (errorCode != ErrorCode.Success)
            {
                HandleError(Tobii.Gaze.Core.ErrorMessage.GetErrorMessage(errorCode));
                return;
            }
            _dispatcher.Invoke(new Action(StartPositioningGuide));
            _tracker.StartTrackingAsync(OnGenericOperationCompleted);
        }

        /// <summary>
        /// The index is advanced on the UI thread together with the notifications so the view reads
        /// the new position at once. Example: with 29 targets, the callback for index 28 finds 29
        /// &lt; 29 false and moves on to computing.
        /// </summary>
        private void OnAddCalibrationPointCompleted(ErrorCode errorCode)
        {
            if (errorCode != ErrorCode.Success)
            {
                HandleError(Tobii.Gaze.Core.ErrorMessage.GetErrorMessage(errorCode));
                return;
            }
            if (_currentCalibrationPoint + 1 < CalibrationPoints.Length)
            {
                _dispatcher.Invoke(new Action(() =>
                {
                    _currentCalibrationPoint++;
                    OnPropertyChanged("GuideLine");
                    OnPropertyChanged("CalibrationDotPosition");
                    OnPropertyChanged("CalibrationPointImage");
                }));
                return;
            }
            _dispatcher.Invoke(new Action(() =>
            {
                this.Stage = Stage.ComputingCalibration;
                OnPropertyChanged("Stage");
            }));
            _tracker.ComputeAndSetCalibrationAsync(OnComputeAndSetCalibrationCompleted);
        }

        /// <summary>
        /// FirmwareOperationFailed is treated as a calibration result the user can retry from
        /// CalibrationFailed; every other error code ends in the Error stage.
        /// </summary>
        private void OnComputeAndSetCalibrationCompleted(ErrorCode errorCode)
        {
            if (errorCode != ErrorCode.Success)
            {
                if (errorCode == ErrorCode.FirmwareOperationFailed)
                {
                    _dispatcher.Invoke(new Action(() =>
                    {
                        this.Stage = Stage.CalibrationFailed;
                        OnPropertyChanged("Stage");
                    }));
                    return;
                }
                HandleError(Tobii.Gaze.Core.ErrorMessage.GetErrorMessage(errorCode));
                return;
            }
            _tracker.StopCalibrationAsync(OnStopCalibrationCompleted);
        }

        /// <summary>
        /// Final link of the chain: only a successful stop reaches Finished, from which Continue
        /// exits.
        /// </summary>
        private void OnStopCalibrationCompleted(ErrorCode errorCode)
        {
            if (errorCode != ErrorCode.Success)
            {
                HandleError(Tobii.Gaze.Core.ErrorMessage.GetErrorMessage(errorCode));
                return;
            }
            _dispatcher.Invoke(new Action(() =>
            {
                this.Stage = Stage.Finished;
                OnPropertyChanged("Stage");
            }));
        }

        /// <summary>
        /// Used for the event loop and start-tracking callbacks, where success needs no further
        /// step.
        /// </summary>
        private void OnGenericOperationCompleted(ErrorCode errorCode)
        {
            if (errorCode != ErrorCode.Success)
            {
                HandleError(Tobii.Gaze.Core.ErrorMessage.GetErrorMessage(errorCode));
            }
        }

        /// <summary>
        /// Runs at once when already on the UI thread; otherwise it is queued with BeginInvoke, so
        /// callers on the tracker thread return before the Stage changes.
        /// </summary>
        private void HandleError(string message)
        {
            Action action = () =>
            {
                this.Stage = Stage.Error;
                ErrorMessage = message;
                OnPropertyChanged("ErrorMessage");
                OnPropertyChanged("Stage");
            };
            if (_dispatcher.CheckAccess())
            {
                action();
                return;
            }
            _dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Copying the delegate to a local first means a handler removed between the null check and
        /// the call cannot cause a null dereference.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Indexes the static array directly, so it needs SetCalibrationPoint to have run and
        /// _currentCalibrationPoint to be within its length.
        /// </summary>
        public Point CalibrationDotPosition
        {
            get { return CalibrationPoints[_currentCalibrationPoint]; }
        }
        /// <summary>
        /// Changed by StartCalibration and by the completion callback, always on the UI thread.
        /// </summary>
        private int _currentCalibrationPoint;
        /// <summary>
        /// Consecutive-sample counters for the distance status in SetEyePositions.
        /// </summary>
        private int NearCount;
        private int FarCount;
       
        /// <summary>
        /// Preview picture of the chosen inner layout, converted to a WPF image on every read.
        /// </summary>
        public ImageSource InnerPoint
        {
            get
            {
                Bitmap bmp = null;
                switch (CData.InnerPoint)
                {
                    case E_InnerPoint.Point5:
                        bmp = Properties.Resources.Calib5p;
                        break;
                    case E_InnerPoint.Point9:
                        bmp = Properties.Resources.Calib9p;
                        break;
                    case E_InnerPoint.Point13:
                        bmp = Properties.Resources.Calib13p;
                        break;
                    case E_InnerPoint.Point25:
                        bmp = Properties.Resources.Calib25p;
                        break;
                }
                ImageSource bms = ToBitmapSource(bmp);
                return bms;
            }
        }
        /// <summary>
        /// The file name is read again from CData on each access, so a changed setting shows on the
        /// next notification. A missing file yields null, and the GDI+ bitmap is disposed once the
        /// WPF copy exists.
        /// </summary>
        public ImageSource CalibrationPointImage
        {
            get
            {
                string fname = CData.GetCalibrationImageFileName();
                BitmapSource bms;
                //存在しないファイルを指定すると、GetHbitmap()で例外が返りますので
                if (File.Exists(fname) == true)
                {
                    Bitmap bmp = new Bitmap(fname);
                    bms = ToBitmapSource(bmp);
                    bmp.Dispose();
                    return bms;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Describes the wait before calibration for each StartTiming value; any other value gives
        /// an empty string.
        /// </summary>
        public string StartTimingStr
        {
            get
            {
                string str = "";
                switch (CData.StartTiming)
                {
                    case E_StarTiming.after_10Second:
                        str = "画面の位置設定の待ち時間は　１０秒　です。";
                        break;
                    case E_StarTiming.after_30Second:
                        str = "画面の位置設定の待ち時間は　３０秒　です。";
                        break;
                    case E_StarTiming.after_1Minute:
                        str = "画面の位置設定の待ち時間は　１分　です。";
                        break;
                    case E_StarTiming.after_2Minute:
                        str = "画面の位置設定の待ち時間は　２分　です。";
                        break;
                    case E_StarTiming.after_click:
                        str = "画面の位置設定はボタンを押すまでゆっくりできます。";
                        break;
                    case E_StarTiming.not_wait:
                        str = "この後すぐにキャリブレーションが始まります。";
                        break;
                }
                return str;
            }
        }
        /// <summary>
        /// Preview of the edge layout. none and unknown values return null before ToBitmapSource is
        /// reached, so the view shows no edge picture.
        /// </summary>
        public ImageSource EdgePoint
        {
            get
            {
                Bitmap bmp=null;
                switch (CData.EdgePoint)
                {
                    case E_EdgePoint.none:
                        bmp = null;  //周辺見の追跡なし
                        break;
                    case E_EdgePoint.corner:
                        bmp = Properties.Resources.CalibConer;    //四隅を追跡する
                        break;
                    case E_EdgePoint.LR3://左右辺を3点追跡する
                        bmp = Properties.Resources.CalibEdgeLR3;
                        break;
                    case E_EdgePoint.LR5://左右辺を5点追跡する
                        bmp = Properties.Resources.CalibEdgeLR5;
                        break;
                    case E_EdgePoint.LR7://左右辺を7点追跡する
                        bmp = Properties.Resources.CalibEdgeLR7;
                        break;
                    case E_EdgePoint.TB3://上下辺を3点追跡する
                        bmp = Properties.Resources.CalibEdgeTB3;
                        break;
                    case E_EdgePoint.TB5://上下辺を5点追跡する
                        bmp = Properties.Resources.CalibEdgeTB5;
                        break;
                    case E_EdgePoint.TB7://上下辺を7点追跡する
                        bmp = Properties.Resources.CalibEdgeTB7;
                        break;
                    case E_EdgePoint.both3://上下辺左右辺を高効率で追跡する
                        bmp = Properties.Resources.CalibEdgeBoth3;
                        break;
                    case E_EdgePoint.both5://上下辺左右辺を間隔をひろくして追跡する
                        bmp = Properties.Resources.CalibEdgeBoth5;
                        break;
                    case E_EdgePoint.both7://上下辺左右辺を間隔をひろくして追跡する
                        bmp = Properties.Resources.CalibEdgeBoth7;
                        break;
                    default:
                        bmp = null;  //周辺見の追跡なし
                        break;

                }
                if (bmp == null)
                {
                    return null;
                }
                ImageSource bms = ToBitmapSource(bmp);

                return bms;
            }
        }
    }
}

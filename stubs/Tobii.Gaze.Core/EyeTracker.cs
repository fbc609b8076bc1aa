// Stand-in for the eye tracker SDK's tracker (no registry serves the SDK, and the tracker is a
// device): it stands for one tracker, keeps the calibration state that the calls change, and once
// tracking has started reports both eyes in the middle of the track box a few times a second.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Tobii.Gaze.Core
{
    public class EyeTrackerCoreLibrary
    {
        //代役が表すただ一台のアイトラッカー
        internal static readonly Uri StandInTracker = new Uri("standin-tracker://local/");

        public Uri GetConnectedEyeTracker()
        {
            return StandInTracker;
        }
    }

    public interface IEyeTracker
    {
        event EventHandler<EyeTrackerErrorEventArgs> EyeTrackerError;

        event EventHandler<GazeDataEventArgs> GazeData;

        void RunEventLoopOnInternalThread(Action<ErrorCode> callback);

        void ConnectAsync(Action<ErrorCode> callback);

        void StartCalibrationAsync(Action<ErrorCode> callback);

        void StartTrackingAsync(Action<ErrorCode> callback);

        void AddCalibrationPointAsync(Point2D point, Action<ErrorCode> callback);

        void ComputeAndSetCalibrationAsync(Action<ErrorCode> callback);

        void StopCalibrationAsync(Action<ErrorCode> callback);
    }

    public class EyeTracker : IEyeTracker, IDisposable
    {
        private const int GazeIntervalMilliseconds = 200;

        private readonly object _lock = new object();
        private readonly List<Point2D> _calibrationPoints = new List<Point2D>();
        private bool _connected;
        private bool _calibrating;
        private bool _tracking;
        private bool _disposed;

        public EyeTracker(Uri url)
        {
            if (url == null || url != EyeTrackerCoreLibrary.StandInTracker)
            {
                throw new EyeTrackerException("No eye tracker at " + url + ".");
            }
        }

        // The stand-in has no device that can fail, so it never raises this.
#pragma warning disable 67
        public event EventHandler<EyeTrackerErrorEventArgs> EyeTrackerError;
#pragma warning restore 67

        public event EventHandler<GazeDataEventArgs> GazeData;

        public void RunEventLoopOnInternalThread(Action<ErrorCode> callback)
        {
            StartThread(() =>
            {
                while (!_disposed)
                {
                    Thread.Sleep(GazeIntervalMilliseconds);
                    EventHandler<GazeDataEventArgs> handler = GazeData;
                    if (_tracking && !_disposed && handler != null)
                    {
                        // Every 200 ms this stub reports both eyes tracked at the same fixed
                        // positions near the middle of the track box, whereas a physical tracker
                        // reports the eye positions it measures, which change and can lose one or
                        // both eyes.
                        handler(this, new GazeDataEventArgs(MiddleOfTrackBox()));
                    }
                }
                callback(ErrorCode.Success);
            });
        }

        public void ConnectAsync(Action<ErrorCode> callback)
        {
            Complete(callback, () =>
            {
                _connected = true;
                return ErrorCode.Success;
            });
        }

        public void StartCalibrationAsync(Action<ErrorCode> callback)
        {
            Complete(callback, () =>
            {
                if (!_connected) return ErrorCode.NotConnected;
                _calibrationPoints.Clear();
                _calibrating = true;
                return ErrorCode.Success;
            });
        }

        public void StartTrackingAsync(Action<ErrorCode> callback)
        {
            Complete(callback, () =>
            {
                if (!_connected) return ErrorCode.NotConnected;
                _tracking = true;
                return ErrorCode.Success;
            });
        }

        public void AddCalibrationPointAsync(Point2D point, Action<ErrorCode> callback)
        {
            Complete(callback, () =>
            {
                if (!_calibrating) return ErrorCode.InvalidState;
                _calibrationPoints.Add(point);
                return ErrorCode.Success;
            });
        }

        public void ComputeAndSetCalibrationAsync(Action<ErrorCode> callback)
        {
            Complete(callback, () =>
            {
                if (!_calibrating) return ErrorCode.InvalidState;
                //点が一つもなければ計算できない
                return _calibrationPoints.Count == 0 ? ErrorCode.FirmwareOperationFailed : ErrorCode.Success;
            });
        }

        public void StopCalibrationAsync(Action<ErrorCode> callback)
        {
            Complete(callback, () =>
            {
                if (!_calibrating) return ErrorCode.InvalidState;
                _calibrating = false;
                return ErrorCode.Success;
            });
        }

        public void Dispose()
        {
            _disposed = true;
        }

        //各操作は自分のスレッドで結果を返す
        private void Complete(Action<ErrorCode> callback, Func<ErrorCode> operation)
        {
            StartThread(() =>
            {
                ErrorCode result;
                lock (_lock)
                {
                    result = _disposed ? ErrorCode.NotConnected : operation();
                }
                callback(result);
            });
        }

        private static void StartThread(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start();
        }

        private static GazeData MiddleOfTrackBox()
        {
            GazeData data = new GazeData();
            data.TrackingStatus = TrackingStatus.BothEyesTracked;
            data.Left = new GazeDataEye { EyePositionInTrackBoxNormalized = new Point3D(0.55, 0.5, 0.5) };
            data.Right = new GazeDataEye { EyePositionInTrackBoxNormalized = new Point3D(0.45, 0.5, 0.5) };
            return data;
        }
    }
}

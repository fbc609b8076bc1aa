// Stand-in for the eye tracker SDK's data types (no registry serves the SDK): only the members
// that HeartyAiCalibration calls, written from its callers.
using System;

namespace Tobii.Gaze.Core
{
    public enum ErrorCode
    {
        Success,
        NotConnected,
        InvalidState,
        FirmwareOperationFailed,
    }

    public static class ErrorMessage
    {
        public static string GetErrorMessage(ErrorCode errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.Success:
                    return "Success.";
                case ErrorCode.NotConnected:
                    return "The eye tracker is not connected.";
                case ErrorCode.InvalidState:
                    return "The eye tracker is not calibrating.";
                default:
                    return "The eye tracker could not compute a calibration.";
            }
        }
    }

    public struct Point2D
    {
        public Point2D(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }
    }

    public struct Point3D
    {
        public Point3D(double x, double y, double z)
            : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }
    }

    public enum TrackingStatus
    {
        NoEyesTracked,
        BothEyesTracked,
        OnlyLeftEyeTracked,
        OnlyRightEyeTracked,
    }

    public class GazeDataEye
    {
        public Point3D EyePositionInTrackBoxNormalized { get; set; }
    }

    public class GazeData
    {
        public TrackingStatus TrackingStatus { get; set; }

        public GazeDataEye Left { get; set; }

        public GazeDataEye Right { get; set; }
    }

    public class GazeDataEventArgs : EventArgs
    {
        public GazeDataEventArgs(GazeData gazeData)
        {
            GazeData = gazeData;
        }

        public GazeData GazeData { get; private set; }
    }

    public class EyeTrackerErrorEventArgs : EventArgs
    {
        public EyeTrackerErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public class EyeTrackerException : Exception
    {
        public EyeTrackerException(string message)
            : base(message)
        {
        }
    }
}

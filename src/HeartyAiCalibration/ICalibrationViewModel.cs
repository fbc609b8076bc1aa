/*
 * Declares the screen stages, the eye-distance states and the contract of the calibration view
 * model: observable stage, error text, eye positions and dot position, plus continue and exit
 * commands.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace HeartyAiCalibration
{
    //画面から見たキャリブレーションの段階
    public enum Stage
    {
        Initializing,
        PositioningGuide,
        Calibration,
        ComputingCalibration,
        CalibrationFailed,
        Finished,
        Error,
    }

    //目とアイトラッカーの距離
    public enum PositioningStatus
    {
        TooClose,
        TooFarOrNotDetected,
        PositionOk,
    }

    public interface ICalibrationViewModel : INotifyPropertyChanged, IDisposable
    {
        Stage Stage { get; }

        ICommand ContinueCommand { get; }

        ICommand ExitCommand { get; }

        string ErrorMessage { get; }

        ObservableCollection<Point> EyePositions { get; }

        PositioningStatus PositioningStatus { get; }

        Point CalibrationDotPosition { get; }

        /// <summary>
        /// MainWindow calls this when the dot's grow animation finishes, and only while Stage is
        /// still Calibration.
        /// </summary>
        void CalibrationDotAnimationCompleted();
    }
}

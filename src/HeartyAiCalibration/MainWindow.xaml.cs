/*
 * Drives the calibration window from the view model's PropertyChanged events. A Stage change swaps
 * the visible panels, resets the per-stage click count and, on entering positioning, starts a
 * countdown; a CalibrationDotPosition change animates the picture toward the new point. Mouse and
 * switch buttons share one press and release path, keyed by button number, that turns a long
 * enough hold into a click, and what a click does depends on the stage. Click counts, hold time,
 * wait time and move kind come from the static CData settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace HeartyAiCalibration
{
    public partial class MainWindow : Window
    {
        //マウスボタンの番号（スイッチのボタンは0から）
        private const int MouseButtonNumber = -1;

        //位置合わせのカウントダウン
        private DispatcherTimer CountdownTimer = new DispatcherTimer();
        //段階ごとのクリック数
        private int ClickCount;
        //押されたボタンと押された時刻
        private Dictionary<int, int> PressTicks = new Dictionary<int, int>();
        private JoyStick Joy = new JoyStick();
        /// <summary>
        /// Set once on Loaded from Joy.Start(); the Closed handler stops Joy only when it was
        /// started.
        /// </summary>
        private bool UseJoyStick;

        public MainWindow()
        {
            InitializeComponent();
            CountdownTimer.Interval = TimeSpan.FromSeconds(1);
            CountdownTimer.Tick += CountdownTimer_Tick;
            Joy.OnButtonDown += (sender, e) => Press(e.m_num);
            Joy.OnButtonUp += (sender, e) => Release(e.m_num);
            // MouseDown fires for any mouse button, so every mouse button is the same button -1,
            // which never meets a switch number.
            MouseDown += (sender, e) => Press(MouseButtonNumber);
            MouseUp += (sender, e) => Release(MouseButtonNumber);
            Loaded += (sender, e) => UseJoyStick = Joy.Start();   //false のときはスイッチなし、マウスだけ
            Closed += (sender, e) =>
            {
                CountdownTimer.Stop();
                if (UseJoyStick)
                {
                    Joy.Stop();
                }
            };
        }

        private CalibrationViewModel ViewModel
        {
            get { return (CalibrationViewModel)DataContext; }
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // App sets DataContext after creating the window, so this is where the window first
            // learns the stage.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ShowStage();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Stage")
            {
                ShowStage();
                // Clicks count per stage, so clicks made while positioning never add toward
                // cancelling calibration.
                ClickCount = 0;
                if (ViewModel.Stage == Stage.PositioningGuide)
                {
                    StartCountdown();
                }
            }
            else if (e.PropertyName == "CalibrationDotPosition")
            {
                MoveCalibrationPicture();
            }
        }

        //段階に合わせて表示を切り替える
        private void ShowStage()
        {
            Stage stage = ViewModel.Stage;
            // During Calibration only CalibrationCanvas shows; every other stage shows StagePanel,
            // with ErrorText or PositioningPanel also shown for Error and PositioningGuide.
            StagePanel.Visibility = stage == Stage.Calibration ? Visibility.Collapsed : Visibility.Visible;
            ErrorText.Visibility = stage == Stage.Error ? Visibility.Visible : Visibility.Collapsed;
            PositioningPanel.Visibility = stage == Stage.PositioningGuide ? Visibility.Visible : Visibility.Collapsed;
            CalibrationCanvas.Visibility = stage == Stage.Calibration ? Visibility.Visible : Visibility.Collapsed;
        }

        //待ち時間のある StartTiming では、位置合わせの残り秒数を数えて、0 になったらキャリブレーションへ進む
        private void StartCountdown()
        {
            ViewModel.NokoriJikan = 0;
            // NextTick is the wait in seconds from StartTiming (10, 30, 60 or 120), 0 for
            // after_click and -1 for not_wait, so only timed settings start the timer.
            if (CData.NextTick > 0)
            {
                CountdownTimer.Start();
                // Ticking at once shows the remaining seconds without waiting for the first
                // interval.
                CountdownTimer_Tick(null, null);
            }
        }

        private void StopCountdown()
        {
            CountdownTimer.Stop();
            ViewModel.NokoriJikan = 0;
        }

        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            // The stage can change between ticks, so a late tick only stops the timer.
            if (ViewModel.Stage != Stage.PositioningGuide)
            {
                CountdownTimer.Stop();
                return;
            }
            // Environment.TickCount / 1000 is whole seconds, and StartTick is subtracted in the
            // same unit; e.g. NextTick 30, StartTick 1000 and TickCount 1012345 give 30 - (1012 -
            // 1000) = 18.
            int nokori = CData.NextTick - (Environment.TickCount / 1000 - CData.StartTick);
            if (nokori > 0)
            {
                ViewModel.NokoriJikan = nokori;
                return;
            }
            StopCountdown();
            // Stopping first keeps another tick from running ContinueCommand a second time.
            ViewModel.ContinueCommand.Execute(null);
        }

        //ボタンはクリック認識時間（1/10秒）以上押して離すと一回のクリック
        private void Press(int button)
        {
            // A second press of the same button before its release just overwrites the start time.
            PressTicks[button] = Environment.TickCount;
        }

        private void Release(int button)
        {
            int pressTick;
            // A release with no recorded press is ignored.
            if (!PressTicks.TryGetValue(button, out pressTick))
            {
                return;
            }
            PressTicks.Remove(button);
            // ClickNinsikiInterval is in tenths of a second, 5 to 20 after loading; with 15 a
            // press at 10000 and a release at 11400 gives 1400 < 1500, so no click.
            if (Environment.TickCount - pressTick >= CData.ClickNinsikiInterval * 100)
            {
                Click();
            }
        }

        private void Click()
        {
            CalibrationViewModel vm = ViewModel;
            switch (vm.Stage)
            {
                // A click that stops a running countdown does not count; with no countdown
                // running, PositioningEndClickCount clicks (1 to 5) continue to calibration.
                case Stage.PositioningGuide:
                    //カウントダウン中のクリックは次に進むのを止める
                    if (CountdownTimer.IsEnabled)
                    {
                        StopCountdown();
                    }
                    else if (++ClickCount >= CData.PositioningEndClickCount)
                    {
                        vm.ContinueCommand.Execute(null);
                    }
                    break;
                // CalibrationCancelClickCount clicks (1 to 5) within this stage end calibration
                // through ExitCommand.
                case Stage.Calibration:
                    //キャリブレーション中断
                    if (++ClickCount >= CData.CalibrationCancelClickCount)
                    {
                        vm.ExitCommand.Execute(null);
                    }
                    break;
                case Stage.CalibrationFailed:
                case Stage.Finished:
                case Stage.Error:
                    // In the result and error stages a single click continues.
                    vm.ContinueCommand.Execute(null);
                    break;
            }
        }

        //次のポイントへ絵を動かす
        private void MoveCalibrationPicture()
        {
            CalibrationViewModel vm = ViewModel;
            vm.UpdateGuideLine();

            // Only the width animation's Completed moves to the next point; the height animation
            // runs alongside over the same MoveInterval.
            DoubleAnimation width = new DoubleAnimation(vm.MoveStartSize, vm.CalibrationPointSize, vm.MoveInterval);
            //アニメーションが終わったらトラッカーにポイントを渡して次に進む
            width.Completed += (s, e) =>
            {
                // A late-finishing animation must not report a point after calibration was
                // cancelled or ended.
                if (ViewModel.Stage == Stage.Calibration)
                {
                    ViewModel.CalibrationDotAnimationCompleted();
                }
            };
            CalibrationPicture.BeginAnimation(WidthProperty, width);
            CalibrationPicture.BeginAnimation(HeightProperty, new DoubleAnimation(vm.MoveStartSize, vm.CalibrationPointSize, vm.MoveInterval));

            // The size animations run for every MoveKind, so rotate still resizes; rotate and both
            // only add the turn from 0 to EndAngle.
            if (CData.MoveKind == E_MoveKind.rotate || CData.MoveKind == E_MoveKind.both)
            {
                CalibrationPictureRotate.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(0, vm.EndAngle, vm.MoveInterval));
            }
        }
    }
}

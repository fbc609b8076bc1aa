using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace HeartyAiCalibration
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private CalibrationViewModel ViewModel
        {
            get { return (CalibrationViewModel)DataContext; }
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ShowStage();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Stage")
            {
                ShowStage();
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
            StagePanel.Visibility = stage == Stage.Calibration ? Visibility.Collapsed : Visibility.Visible;
            ErrorText.Visibility = stage == Stage.Error ? Visibility.Visible : Visibility.Collapsed;
            PositioningPanel.Visibility = stage == Stage.PositioningGuide ? Visibility.Visible : Visibility.Collapsed;
            CalibrationCanvas.Visibility = stage == Stage.Calibration ? Visibility.Visible : Visibility.Collapsed;
        }

        //次のポイントへ絵を動かす
        private void MoveCalibrationPicture()
        {
            CalibrationViewModel vm = ViewModel;
            vm.UpdateGuideLine();

            DoubleAnimation width = new DoubleAnimation(vm.MoveStartSize, vm.CalibrationPointSize, vm.MoveInterval);
            //アニメーションが終わったらトラッカーにポイントを渡して次に進む
            width.Completed += (s, e) =>
            {
                if (ViewModel.Stage == Stage.Calibration)
                {
                    ViewModel.CalibrationDotAnimationCompleted();
                }
            };
            CalibrationPicture.BeginAnimation(WidthProperty, width);
            CalibrationPicture.BeginAnimation(HeightProperty, new DoubleAnimation(vm.MoveStartSize, vm.CalibrationPointSize, vm.MoveInterval));

            if (CData.MoveKind == E_MoveKind.rotate || CData.MoveKind == E_MoveKind.both)
            {
                CalibrationPictureRotate.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation(0, vm.EndAngle, vm.MoveInterval));
            }
        }
    }
}

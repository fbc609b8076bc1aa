/*
 * Starts the calibration program in a fixed order: refresh the .CalData file link, load the
 * settings file named by the first argument, lay out the calibration points from those settings,
 * then create the window and its view model. The view model is disposed when the application
 * exits.
 */
using System.Windows;

namespace HeartyAiCalibration
{
    public partial class App : Application
    {
        private CalibrationViewModel _viewModel;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //関連付けを更新（.CalData ファイルは第一引数で渡される）
            CData.UpdateLink();
            CData.LoadOptionData(e.Args.Length > 0 ? e.Args[0] : "");
            CalibrationViewModel.SetCalibrationPoint();

            MainWindow window = new MainWindow();
            //第二引数はアイトラッカーのURL
            _viewModel = new CalibrationViewModel(Dispatcher, e.Args.Length > 1 ? e.Args[1] : "--auto", () => window.Close());
            window.DataContext = _viewModel;
            window.Show();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            //アイトラッカーを閉じ、実行中の印のファイルを消す
            if (_viewModel != null)
            {
                _viewModel.Dispose();
            }
        }
    }
}

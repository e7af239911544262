/*
 * Connects the main window to the view model that XAML sets as its DataContext. Both interaction
 * requests open a modal popup owned by this window, closing is handed to a view-model command, and
 * a click on one area toggles the recognition pane.
 */
using System.Linq;
using System.Windows;
using Logversation.ViewModels;
using Prism.Interactivity.InteractionRequest;

namespace Logversation.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // This cast expects InitializeComponent to have already set DataContext to a
            // MainWindowViewModel; any other value throws here.
            var viewModel = (MainWindowViewModel)DataContext;
            viewModel.NotificationRequest.Raised += ShowPopup;
            viewModel.ConfirmationRequest.Raised += ShowPopup;
            // The closing event args become the command's parameter.
            Closing += (sender, e) => viewModel.ClosingWindowCommand.Execute(e);
            // Each click reads the current pane state and runs the opposite command, so repeated
            // clicks alternate between open and close.
            AreaOfTurningOnAndOffCurrentRecognition.MouseLeftButtonUp += (sender, e) =>
                (viewModel.IsOpenCurrentRecognitionPane ? viewModel.CloseCurrentRecognitionPaneCommand : viewModel.OpenCurrentRecognitionPaneCommand).Execute(null);

            // Each selector starts on its first entry, so that the recognizer has a language and
            // a device before the first start.
            LanguageSelector.SelectedItem = viewModel.LanguageList.First(language => language.IsFirstThing);
            // First throws if no entry in the list has IsFirstThing set.
            UtilizationDeviceSelector.SelectedItem = viewModel.UtilizationDeviceList.First(device => device.IsFirstThing);
            LogOrderSelector.SelectedItem = viewModel.LogOrderList.First(order => order.IsFirstThing);
        }

        private void ShowPopup(object sender, InteractionRequestedEventArgs e)
        {
            // ShowDialog blocks until the popup closes.
            new PopupWindow(e.Context) { Owner = this }.ShowDialog();
        }
    }
}

/*
 * Shows an INotification from a view model as a dialog: the constructor picks the visible parts
 * and the icon from the notification's type, and the OK and Cancel handlers record the answer on
 * an IConfirmation and close the dialog through DialogResult.
 */
using System.Windows;
using Logversation.Interactivity.InteractionRequest;
using Prism.Interactivity.InteractionRequest;

namespace Logversation.Views
{
    /// <summary>
    /// The dialog that shows a NotificationSetting, a ConfirmationSetting or an
    /// AboutApplicationSetting raised by a view model.
    /// </summary>
    public partial class PopupWindow : Window
    {
        public PopupWindow(INotification notification)
        {
            InitializeComponent();
            DataContext = notification;

            AboutApplication.Visibility = notification is AboutApplicationSetting ? Visibility.Visible : Visibility.Collapsed;
            CancelButton.Visibility = notification is IConfirmation ? Visibility.Visible : Visibility.Collapsed;
            // Only these two setting types carry an IconType, so for any other notification
            // iconType is null and no icon is shown.
            string iconType = (notification as NotificationSetting)?.IconType.ToString() ?? (notification as ConfirmationSetting)?.IconType.ToString();
            IconMark.Text = iconType == "Error" ? "\u26D4" : iconType == "Question" ? "?" : iconType == "Information" ? "\u2139" : string.Empty;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            Answer(true);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            Answer(false);
        }

        private void Answer(bool confirmed)
        {
            if (DataContext is IConfirmation confirmation)
            {
                confirmation.Confirmed = confirmed;
            }
            // Setting DialogResult closes a window opened with ShowDialog, which then returns this
            // value.
            DialogResult = confirmed;
        }
    }
}

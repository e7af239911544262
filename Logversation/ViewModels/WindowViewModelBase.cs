/*
 * Base view model for windows. It exposes two Prism interaction requests for the view, and helpers
 * that build a notification, confirmation or about-box setting and raise it through BeginInvoke on
 * the application dispatcher, so the raise always runs on the UI thread whatever thread calls. Two
 * virtual hooks, reached through commands, let derived windows handle the about command and window
 * closing. By default both do nothing.
 */
using NLog;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Logversation.Interactivity.InteractionRequest;
using Logversation.Properties;

namespace Logversation.ViewModels
{
    public class WindowViewModelBase : Prism.Mvvm.BindableBase
    {
        public InteractionRequest<INotification> NotificationRequest { get; private set; } = new InteractionRequest<INotification>();
        public InteractionRequest<IConfirmation> ConfirmationRequest { get; private set; } = new InteractionRequest<IConfirmation>();

        public WindowViewModelBase()
        { }

        protected void ShowNotificationPopup(string title, string content, NotificationSetting.Icon iconType)
        {
            ShowNotificationPopup(
                new Logversation.Interactivity.InteractionRequest.NotificationSetting()
                {
                    Title = title,
                    Content = content,
                    IconType = iconType,
                });
        }

        /// <summary>
        /// Returns before the popup is raised, because the raise is only queued on the UI thread.
        /// </summary>
        protected void ShowNotificationPopup(NotificationSetting notificationSetting)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            { NotificationRequest.Raise(notificationSetting); }));
        }

        protected void ShowConfirmationPopup(string title, string content, ConfirmationSetting.Icon iconType)
        {
            ShowConfirmationPopup(
                new Logversation.Interactivity.InteractionRequest.ConfirmationSetting()
                {
                    Title = title,
                    Content = content,
                    IconType = iconType,
                });
        }

        protected void ShowConfirmationPopup(ConfirmationSetting confirmationSetting)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            { ConfirmationRequest.Raise(confirmationSetting); }));
        }

        /// <summary>
        /// The about box goes through NotificationRequest rather than a request of its own.
        /// </summary>
        protected void ShowAboutApplication(AboutApplicationSetting aboutApplicationSetting)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            { NotificationRequest.Raise(aboutApplicationSetting); }));
        }

        /// <summary>
        /// Each read returns a new command object.
        /// </summary>
        public ICommand ShowingAboutApplicationCommand { get { return new DelegateCommand(OnShowingAboutApplication); } }

        protected virtual void OnShowingAboutApplication()
        {
            return;
        }

        /// <summary>
        /// The command passes on the close's CancelEventArgs, so an override can set Cancel to keep
        /// the window open.
        /// </summary>
        public ICommand ClosingWindowCommand { get { return new DelegateCommand<CancelEventArgs>(OnClosingWindow); } }

        protected virtual void OnClosingWindow(CancelEventArgs e)
        {
            return;
        }
    }
}

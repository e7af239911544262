/*
 * Runs a speech-to-text window around one RealTimeSpeechToText. Its four callbacks show interim
 * microphone and speaker text and add finished phrases to a private log, which is copied in the
 * chosen order into the bound list. Starting reads the used seconds from the database. Below 600
 * it does recognizer and device start-up on a background task, then runs a per-second timer task
 * that stops recognition at 600. Stopping waits for the recognizer and the timer, writes the final
 * seconds back and keeps unfinished text in the log. RecognizerLock orders start, timer and stop
 * through the CanRecognize and IsRunningRecognition flags.
 */
using Logversation.Interactivity.InteractionRequest;
using Logversation.Models;
using Logversation.SpeechToText;
using NLog;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static Logversation.Interactivity.InteractionRequest.NotificationSetting;
using static Logversation.SpeechToText.RealTimeSpeechToText;
using static Logversation.Properties.Resources;
using static Logversation.Models.UtilizationDevice;
using static Logversation.Models.LogOrder;
using System.Windows.Media.Imaging;

namespace Logversation.ViewModels
{
    public class MainWindowViewModel : WindowViewModelBase
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Task returned by the recognizer's initialization. The stop path and the device-failure
        /// path wait on it after stopping the stream.
        /// </summary>
        private Task RecognitionTask;
        /// <summary>
        /// Created once in the constructor, so the selection setters below use it with no null
        /// check.
        /// </summary>
        public RealTimeSpeechToText Recognizer { get; private set; }

        private bool _IsRunningRecognition;
        /// <summary>
        /// True from the start command until start-up fails or a stop finishes. The start task
        /// reads it under RecognizerLock to drop a start that a stop has already cancelled.
        /// </summary>
        public bool IsRunningRecognition
        {
            set { SetProperty(ref _IsRunningRecognition, value); }
            get { return _IsRunningRecognition; }
        }
        private bool _CanRecognize;
        /// <summary>
        /// Set true only after start-up fully succeeds and cleared by a stop, both under
        /// RecognizerLock. The timer loop ends once it sees it false, and only the caller that
        /// clears it from true does the full shutdown.
        /// </summary>
        public bool CanRecognize
        {
            set { SetProperty(ref _CanRecognize, value); }
            get { return _CanRecognize; }
        }
        /// <summary>
        /// Guards the hand-offs over CanRecognize and IsRunningRecognition between the background
        /// start task, the timer loop and the stop path.
        /// </summary>
        private object RecognizerLock = new object();

        public ObservableCollection<Language> LanguageList { get; private set; } = new ObservableCollection<Language>()
        {
            new Language(){ LanguageID = "en-US", LanguageValue = EnglishValue, IsFirstThing = true},
            new Language(){ LanguageID = "ja-JP", LanguageValue = JapaneseValue, IsLastThing = true},
        };
        /// <summary>
        /// Write-only. It passes the language ID straight to the recognizer, so a null selection
        /// throws.
        /// </summary>
        public Language SelectedLanguage { set { Recognizer.LanguageCode = value.LanguageID; } }
        public ObservableCollection<UtilizationDevice> UtilizationDeviceList { get; private set; } = new ObservableCollection<UtilizationDevice>()
        {
            new UtilizationDevice(){ UtilizationDeviceType = UtilizationDevice.Type.MicrophoneOnly, UtilizationDeviceValue = MicrophoneValue, IsFirstThing = true},
            new UtilizationDevice(){ UtilizationDeviceType = UtilizationDevice.Type.SpeakerOnly, UtilizationDeviceValue = SpeakerValue},
            new UtilizationDevice(){ UtilizationDeviceType = UtilizationDevice.Type.BothDevices, UtilizationDeviceValue = BothDevicesValue, IsLastThing = true},
        };
        /// <summary>
        /// Write-only. It turns the chosen device type into the recognizer's two enable flags; for
        /// example, BothDevices turns on both microphone and speaker recognition. Any other type
        /// leaves both flags as they were.
        /// </summary>
        public UtilizationDevice SelectedUtilizationDevice
        {
            set
            {
                switch (value.UtilizationDeviceType)
                {
                    case UtilizationDevice.Type.MicrophoneOnly:
                        Recognizer.IsEnabledMicrophoneRecognition = true;
                        Recognizer.IsEnabledSpeakerRecognition = false;
                        break;
                    case UtilizationDevice.Type.SpeakerOnly:
                        Recognizer.IsEnabledMicrophoneRecognition = false;
                        Recognizer.IsEnabledSpeakerRecognition = true;
                        break;
                    case UtilizationDevice.Type.BothDevices:
                        Recognizer.IsEnabledMicrophoneRecognition = true;
                        Recognizer.IsEnabledSpeakerRecognition = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The pane starts open.
        /// </summary>
        private bool _IsOpenCurrentRecognitionPane = true;
        public bool IsOpenCurrentRecognitionPane
        {
            set { SetProperty(ref _IsOpenCurrentRecognitionPane, value); }
            get { return _IsOpenCurrentRecognitionPane; }
        }
        /// <summary>
        /// Timer task from StartCalculatingUsedTime. Its result is the used seconds that the stop
        /// writes back to the database.
        /// </summary>
        private Task<int> CalculatingUsedTimeTask;
        private string _CurrentMicrophoneRecognition;
        /// <summary>
        /// Interim microphone text. Each partial result replaces it, and it is cleared once a
        /// phrase is finished or recognition stops.
        /// </summary>
        public string CurrentMicrophoneRecognition { set { SetProperty(ref _CurrentMicrophoneRecognition, value); } get { return _CurrentMicrophoneRecognition; } }
        private string _CurrentSpeakerRecognition;
        /// <summary>
        /// Interim speaker text, handled the same way as the microphone text.
        /// </summary>
        public string CurrentSpeakerRecognition { set { SetProperty(ref _CurrentSpeakerRecognition, value); } get { return _CurrentSpeakerRecognition; } }
        public ObservableCollection<LogOrder> LogOrderList { get; private set; } = new ObservableCollection<LogOrder>()
        {
            new LogOrder(){ LogOrderID = Order.AscendingOrder, LogOrderValue = AscendingOrderValue, IsFirstThing = true},
            new LogOrder(){ LogOrderID = Order.DescendingOrder, LogOrderValue = DescendingOrderValue, IsLastThing = true},
        };
        /// <summary>
        /// Write-only. It sets the sort direction and rebuilds the displayed log at once, so a new
        /// order shows right away.
        /// </summary>
        public LogOrder SelectedLogOrder
        {
            set
            {
                switch (value.LogOrderID)
                {
                    case Order.AscendingOrder:
                        IsAsc = true;
                        break;
                    case Order.DescendingOrder:
                        IsAsc = false;
                        break;
                    default:
                        break;
                }
                UpdateConversationLogList();
            }
        }
        /// <summary>
        /// Bound list shown in the window. Only UpdateConversationLogList refills it.
        /// </summary>
        public ObservableCollection<ConversationLog> ConversationLogList { get; private set; } = new ObservableCollection<ConversationLog>();
        /// <summary>
        /// Every phrase in arrival order. The displayed list is always rebuilt from this list.
        /// </summary>
        private List<ConversationLog> ConversationLogListTemp = new List<ConversationLog>();
        /// <summary>
        /// Starts false, so until a log order is chosen the newest entries are shown first.
        /// </summary>
        private bool IsAsc;

        public MainWindowViewModel() : base()
        {
            InitializeRecognizer();
        }

        #region Method

        /// <summary>
        /// Wires the recognizer's callbacks. Partial results only update the current-text
        /// properties. Finished phrases are posted to the UI dispatcher first, so the log and the
        /// bound collection are changed on the UI thread.
        /// </summary>
        private void InitializeRecognizer()
        {
            Recognizer = new RealTimeSpeechToText()
            {
                ReadOutResultWithMicrophoneEventHandler = new
                ReadOutResultDelegate((string transcript, StreamWriter streamWriter) =>
                {
                    CurrentMicrophoneRecognition = transcript;
                }),
                ReadOutFinishedWithMicrophoneEventHandler = new
                ReadOutFinishedDelegate((string transcript, StreamWriter streamWriter) =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // && binds tighter than ||, so a non-empty transcript is added when the
                        // log is empty or the last entry's Microphone differs from it. Only the
                        // last entry is compared. For example, with the log holding microphone
                        // "hi" then speaker "yes", a new microphone "hi" is still added, because
                        // the last entry's Microphone is null.
                        if (!string.IsNullOrEmpty(transcript) && ConversationLogListTemp.Count <= 0 ||
                        (!string.IsNullOrEmpty(transcript) && ConversationLogListTemp[ConversationLogListTemp.Count - 1].Microphone != transcript))
                        {
                            ConversationLogListTemp.Add(new ConversationLog() { Microphone = transcript });
                            UpdateConversationLogList();
                        }
                        // Cleared even when the phrase was empty or a repeat, so the interim line
                        // never lingers after a phrase ends.
                        CurrentMicrophoneRecognition = string.Empty;
                    }));
                }),
                ReadOutResultWithSpeakerEventHandler = new
                ReadOutResultDelegate((string transcript, StreamWriter streamWriter) =>
                {
                    CurrentSpeakerRecognition = transcript;
                }),
                ReadOutFinishedWithSpeakerEventHandler = new
                ReadOutFinishedDelegate((string transcript, StreamWriter streamWriter) =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Same rule as the microphone handler, checked against the last entry's
                        // Speaker field.
                        if (!string.IsNullOrEmpty(transcript) && ConversationLogListTemp.Count <= 0 ||
                        (!string.IsNullOrEmpty(transcript) && ConversationLogListTemp[ConversationLogListTemp.Count - 1].Speaker != transcript))
                        {
                            ConversationLogListTemp.Add(new ConversationLog() { Speaker = transcript });
                            UpdateConversationLogList();
                        }
                        CurrentSpeakerRecognition = string.Empty;
                    }));
                }),
            };
        }

        /// <summary>
        /// Rebuilds the whole bound list from the log each time. Ascending order copies the log as
        /// it is. Otherwise a reversed copy is added, so the log itself keeps arrival order; for
        /// example, a log of A, B, C shows C, B, A.
        /// </summary>
        private void UpdateConversationLogList()
        {
            ConversationLogList.Clear();
            if (IsAsc)
            {
                ConversationLogList.AddRange(ConversationLogListTemp);
            }
            else
            {
                var list = new List<ConversationLog>(ConversationLogListTemp);
                list.Reverse();
                ConversationLogList.AddRange(list);
            }
        }

        #endregion Method

        #region Command

        public ICommand StartRecognitionCommand
        {
            // Each read returns a new command object.
            get { return new DelegateCommand(OnStartingRecognition); }
        }

        /// <summary>
        /// Runs on the UI thread. Start-up is launched only when the stored used time was read and
        /// is below 600 seconds. Otherwise the limit popup is offered, and it appears only when the
        /// value is 600 or more.
        /// </summary>
        private void OnStartingRecognition()
        {
            Logger.Info("Begin starting the real time speech.");
            if (SQLiteOperator.Operator.UsedTimeOfLogversationOperator.GetUsedTime(out var usedTime))
            {
                if (usedTime < 600)
                {
                    // Set before the task is queued, so a stop that arrives before the task takes
                    // the lock can cancel this start.
                    IsRunningRecognition = true;
                    Task.Run(() =>
                    {
                        lock (RecognizerLock)
                        {
                            // A stop that took the lock first has already ended this start.
                            if (!IsRunningRecognition)
                                return;
                            Logger.Info("Begin initializing the real time speech.");
                            // The returned task is kept rather than awaited, and the error
                            // properties are checked right after.
                            RecognitionTask = Recognizer.InitializeStreamingRecognitionSpeechAsync();
                            Logger.Info("End initializing the real time speech.");

                            // On this failure no stream has been started yet, so only the running
                            // flag is reset.
                            if (HasProblemForStreamingRecognitionSpeech())
                            {
                                IsRunningRecognition = false;
                                return;
                            }

                            Logger.Info("Begin initializing sound devices.");
                            Recognizer.StartStreamingRecognitionSpeech();
                            // After a device error the started stream is stopped and the
                            // initialization task awaited before the flag is reset, so nothing is
                            // left running.
                            if (HasProblemForDevices())
                            {
                                Recognizer?.StopStreamingRecognitionSpeechAsync().Wait();
                                RecognitionTask.Wait();
                                IsRunningRecognition = false;
                                return;
                            }
                            Logger.Info("End initializing sound devices.");

                            // The timer starts from the stored seconds. CanRecognize becomes true
                            // only now, still under the lock, so a stop sees either a fully
                            // started session or none.
                            CalculatingUsedTimeTask = StartCalculatingUsedTime(usedTime);
                            CanRecognize = true;
                            Logger.Info("Start the real time speech.");
                        }
                    });
                    // Returning here skips the limit popup below.
                    return;
                }
                ShowPopupSpentLimitedTime(usedTime);
            }
            else
            {
                ShowPopupSpentLimitedTime(usedTime);
            }
        }

        /// <summary>
        /// Checks the service-level errors left by initialization, microphone first, then speaker.
        /// The first listed error shows a popup, is logged and returns true. Device errors and any
        /// unlisted value fall through to default and are left to HasProblemForDevices. Popups are
        /// posted through the dispatcher, so this can be called from the background start task.
        /// </summary>
        private bool HasProblemForStreamingRecognitionSpeech()
        {
            if (Recognizer.MicrophoneError != Error.NoProblem)
            {
                switch (Recognizer.MicrophoneError)
                {
                    case Error.DllCanNotBeLoaded:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.DllCanNotBeLoaded,
                            Icon.Error);
                        Logger.Error(DllCanNotBeLoaded);
                        return true;
                    case Error.NetConnectionIsNotWorking:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.NetConnectionCanBeNotWorking,
                            Icon.Error);
                        Logger.Error(NetConnectionCanBeNotWorking);
                        return true;
                    case Error.JsonFileIsNotFound:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.GoogleCloudSpeechAPIJsonFileNotFoundMessage,
                            Icon.Error);
                        Logger.Error(GoogleCloudSpeechAPIJsonFileNotFoundMessage);
                        return true;
                    case Error.UnexpectedError:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.UnexpectedErrorMessage,
                            Icon.Error);
                        Logger.Error(UnexpectedErrorMessage);
                        return true;
                    default:
                        break;
                }
            }
            if (Recognizer.SpeakerError != Error.NoProblem)
            {
                switch (Recognizer.SpeakerError)
                {
                    case Error.DllCanNotBeLoaded:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.DllCanNotBeLoaded,
                            Icon.Error);
                        Logger.Error(DllCanNotBeLoaded);
                        return true;
                    case Error.NetConnectionIsNotWorking:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.NetConnectionCanBeNotWorking,
                            Icon.Error);
                        Logger.Error(NetConnectionCanBeNotWorking);
                        return true;
                    case Error.JsonFileIsNotFound:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.GoogleCloudSpeechAPIJsonFileNotFoundMessage,
                            Icon.Error);
                        Logger.Error(GoogleCloudSpeechAPIJsonFileNotFoundMessage);
                        return true;
                    case Error.UnexpectedError:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.UnexpectedErrorMessage,
                            Icon.Error);
                        Logger.Error(UnexpectedErrorMessage);
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks device errors after the stream has started, microphone before speaker.
        /// DeviceIsNotFound and DeviceIsNotAvailable show the same not-found message for that
        /// device. Service errors other than UnexpectedError return false here.
        /// </summary>
        private bool HasProblemForDevices()
        {
            if (Recognizer.MicrophoneError != Error.NoProblem)
            {
                switch (Recognizer.MicrophoneError)
                {
                    case Error.DeviceIsNotFound:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.MicrophoneIsNotFound,
                            Icon.Error);
                        Logger.Error(MicrophoneIsNotFound);
                        return true;
                    case Error.DeviceIsNotAvailable:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.MicrophoneIsNotFound,
                            Icon.Error);
                        Logger.Error(MicrophoneIsNotFound);
                        return true;
                    case Error.UnexpectedError:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.UnexpectedErrorMessage,
                            Icon.Error);
                        Logger.Error(UnexpectedErrorMessage);
                        return true;
                    default:
                        break;
                }
            }
            if (Recognizer.SpeakerError != Error.NoProblem)
            {
                switch (Recognizer.SpeakerError)
                {
                    case Error.DeviceIsNotFound:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.SpeakerIsNotFound,
                            Icon.Error);
                        Logger.Error(SpeakerIsNotFound);
                        return true;
                    case Error.DeviceIsNotAvailable:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.SpeakerIsNotFound,
                            Icon.Error);
                        Logger.Error(SpeakerIsNotFound);
                        return true;
                    case Error.UnexpectedError:
                        ShowNotificationPopup(
                            Properties.Resources.ErrorMessageTitle,
                            Properties.Resources.UnexpectedErrorMessage,
                            Icon.Error);
                        Logger.Error(UnexpectedErrorMessage);
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts used seconds on a thread-pool task, starting from the stored value. It returns
        /// the count when a stop clears CanRecognize or when the count reaches 600. For example,
        /// starting at 590 it loops ten times, about ten seconds, then asks for a stop and returns
        /// 600.
        /// </summary>
        private Task<int> StartCalculatingUsedTime(int usedTime)
        {
            return Task.Run(async () =>
            {
                Logger.Info($"Start calculating the used time from " +
                    $"{usedTime} seconds.");
                // Midnight of the day counting began. When the date moves on, the count restarts
                // at zero for the new day; for example, 300 seconds at midnight becomes 0 and
                // counting goes on.
                var startedDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                while (usedTime < 600)
                {
                    if (new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) > startedDay)
                    {
                        usedTime = 0;
                        startedDay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    }
                    // Read under the lock so the check pairs with the stop's read-and-clear.
                    lock (RecognizerLock)
                    {
                        if (!CanRecognize)
                            return usedTime;
                    }
                    // Each pass takes at least one second before the count goes up by one.
                    await Task.Delay(1000);
                    usedTime += 1;
                }
                // Reaching the limit triggers the normal stop path on the UI thread, which owns the
                // log, unless a stop has already cleared CanRecognize.
                if (CanRecognize)
                {
                    Logger.Info("Begin stopping the real time speech due to the used time is over.");
                    // This wait ends when OnStoppingRecognition first yields, at the latest at its
                    // await on this same task, so the two never wait on each other.
                    await Application.Current.Dispatcher.BeginInvoke(new Action(OnStoppingRecognition));
                }
                Logger.Info($"End calculating the used time with " +
                    $"{usedTime} seconds.");
                return usedTime;
            });
        }

        /// <summary>
        /// Offers the limit confirmation only when usedTime is 600 or more. Below that it does
        /// nothing.
        /// </summary>
        private void ShowPopupSpentLimitedTime(int usedTime)
        {
            if (usedTime >= 600)
            {
                ConfirmationSetting confirmationSetting = new ConfirmationSetting()
                {
                    Title = Properties.Resources.LimitedTimeMessageTitle,
                    Content = LimitedTimeMessage,
                    IconType = ConfirmationSetting.Icon.Information,
                    OKButtonTitle = LimitedTimeOK,
                    CancelButtonTitle = Properties.Resources.LimitedTimeRegistration,
                };
                ShowConfirmationPopup(confirmationSetting);
            }
        }

        public ICommand StopRecognitionCommand { get { return new DelegateCommand(OnStoppingRecognition); } }

        /// <summary>
        /// Entry point for the stop command and for the timer's dispatcher call. The work is done
        /// in StopRecognitionAsync.
        /// </summary>
        private async void OnStoppingRecognition()
        {
            await StopRecognitionAsync();
        }

        /// <summary>
        /// Stops the recognition, writes the used time and keeps the unfinished text in the log.
        /// </summary>
        private async Task StopRecognitionAsync()
        {
            // Does nothing when no start is pending or running.
            if (IsRunningRecognition)
            {
                Logger.Info("Begin stopping the real time speech.");
                // CanRecognize is read and cleared together under the lock. Only one caller does
                // the full shutdown, and the timer loop then ends. A stop before the start task
                // has taken the lock clears IsRunningRecognition there, so that start is dropped.
                var canRecognize = false;
                lock (RecognizerLock)
                {
                    canRecognize = CanRecognize;
                    CanRecognize = false;
                    if (!canRecognize)
                        IsRunningRecognition = false;
                }
                if (canRecognize)
                {
                    // The stream is stopped and initialization awaited before the timer's result
                    // is taken. The timer returns because CanRecognize is already false.
                    await Recognizer?.StopStreamingRecognitionSpeechAsync();
                    await RecognitionTask;

                    var usedTime = await CalculatingUsedTimeTask;

                    Logger.Info($"Start writing the current used time to database with " +
                        $"{usedTime} seconds.");
                    // The seconds written include any reset to zero the timer made at a change of
                    // date.
                    SQLiteOperator.Operator.UsedTimeOfLogversationOperator.SetLastTimeAndLimitedTime(usedTime, "");
                    ShowPopupSpentLimitedTime(usedTime);
                    Logger.Info($"End writing the current used time to database with " +
                        $"{usedTime} seconds.");

                    // Text still shown as interim is kept as a log entry, microphone before
                    // speaker, without the repeat check that the finished handlers apply.
                    if (!string.IsNullOrEmpty(CurrentMicrophoneRecognition))
                    {
                        ConversationLogListTemp.Add(new ConversationLog()
                        {
                            Microphone = CurrentMicrophoneRecognition,
                        });
                    }

                    if (!string.IsNullOrEmpty(CurrentSpeakerRecognition))
                    {
                        ConversationLogListTemp.Add(new ConversationLog()
                        {
                            Speaker = CurrentSpeakerRecognition,
                        });
                    }

                    // Rebuilt through the dispatcher and awaited, so the list is current before
                    // the running flag is cleared below.
                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        UpdateConversationLogList();
                    }));
                }
                // Cleared on both paths, including the one where a pending start was only
                // cancelled.
                CurrentMicrophoneRecognition = string.Empty;
                CurrentSpeakerRecognition = string.Empty;
                IsRunningRecognition = false;
                Logger.Info("End stopping the real time speech.");
            }
        }

        public ICommand OpenCurrentRecognitionPaneCommand
        {
            get { return new DelegateCommand(OnOpeningCurrentRecognitionPane); }
        }

        private void OnOpeningCurrentRecognitionPane()
        {
            IsOpenCurrentRecognitionPane = true;
        }

        public ICommand CloseCurrentRecognitionPaneCommand
        {
            get { return new DelegateCommand(OnClosingCurrentRecognitionPane); }
        }

        private void OnClosingCurrentRecognitionPane()
        {
            IsOpenCurrentRecognitionPane = false;
        }

        protected override void OnShowingAboutApplication()
        {
            var aboutApplication = new Logversation.Interactivity.InteractionRequest.AboutApplicationSetting
            {
                Logo = new BitmapImage(new Uri("/Logversation;component/Icon/logo_256.png", UriKind.Relative)),
                CopyrightYear = $"2018 - {DateTime.Now.ToString("yyyy")}",
            };
            ShowAboutApplication(aboutApplication);
        }

        /// <summary>
        /// Closing the window during recognition cancels that close, waits for the stop that
        /// writes the used time, then closes the window.
        /// </summary>
        protected override async void OnClosingWindow(CancelEventArgs e)
        {
            // The close is cancelled only while recognition is pending or running. Otherwise the
            // window closes as usual.
            if (IsRunningRecognition)
            {
                e.Cancel = true;
                await StopRecognitionAsync();
                // This Close runs the handler again, but StopRecognitionAsync has cleared
                // IsRunningRecognition by then, so the window closes.
                Application.Current.MainWindow.Close();
            }
        }

        #endregion Command
    }
}

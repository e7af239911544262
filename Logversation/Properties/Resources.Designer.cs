namespace Logversation.Properties {
    
    
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Logversation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string ErrorMessageTitle {
            get {
                return ResourceManager.GetString("ErrorMessageTitle");
            }
        }

        internal static string UnexpectedErrorMessage {
            get {
                return ResourceManager.GetString("UnexpectedErrorMessage");
            }
        }

        internal static string PopupOK {
            get {
                return ResourceManager.GetString("PopupOK");
            }
        }

        internal static string PopupCancel {
            get {
                return ResourceManager.GetString("PopupCancel");
            }
        }

        internal static string EnglishValue {
            get {
                return ResourceManager.GetString("EnglishValue");
            }
        }

        internal static string JapaneseValue {
            get {
                return ResourceManager.GetString("JapaneseValue");
            }
        }

        internal static string MicrophoneValue {
            get {
                return ResourceManager.GetString("MicrophoneValue");
            }
        }

        internal static string SpeakerValue {
            get {
                return ResourceManager.GetString("SpeakerValue");
            }
        }

        internal static string BothDevicesValue {
            get {
                return ResourceManager.GetString("BothDevicesValue");
            }
        }

        internal static string AscendingOrderValue {
            get {
                return ResourceManager.GetString("AscendingOrderValue");
            }
        }

        internal static string DescendingOrderValue {
            get {
                return ResourceManager.GetString("DescendingOrderValue");
            }
        }

        internal static string DllCanNotBeLoaded {
            get {
                return ResourceManager.GetString("DllCanNotBeLoaded");
            }
        }

        internal static string NetConnectionCanBeNotWorking {
            get {
                return ResourceManager.GetString("NetConnectionCanBeNotWorking");
            }
        }

        internal static string GoogleCloudSpeechAPIJsonFileNotFoundMessage {
            get {
                return ResourceManager.GetString("GoogleCloudSpeechAPIJsonFileNotFoundMessage");
            }
        }

        internal static string MicrophoneIsNotFound {
            get {
                return ResourceManager.GetString("MicrophoneIsNotFound");
            }
        }

        internal static string SpeakerIsNotFound {
            get {
                return ResourceManager.GetString("SpeakerIsNotFound");
            }
        }

        internal static string LimitedTimeMessageTitle {
            get {
                return ResourceManager.GetString("LimitedTimeMessageTitle");
            }
        }

        internal static string LimitedTimeMessage {
            get {
                return ResourceManager.GetString("LimitedTimeMessage");
            }
        }

        internal static string LimitedTimeOK {
            get {
                return ResourceManager.GetString("LimitedTimeOK");
            }
        }

        internal static string LimitedTimeRegistration {
            get {
                return ResourceManager.GetString("LimitedTimeRegistration");
            }
        }
    }
}

namespace Logversation.Interactivity.InteractionRequest
{
    using Logversation.Properties;
    using Prism.Interactivity.InteractionRequest;

    /// <summary>
    /// Message box
    /// </summary>
    public class ConfirmationSetting : Confirmation
    {
        /// <summary>
        /// Message icon
        /// </summary>
        public enum Icon
        {
            /// <summary>
            /// Information
            /// </summary>
            Information,

            /// <summary>
            /// Question
            /// </summary>
            Question,

            /// <summary>
            /// Error
            /// </summary>
            Error,
        }

        /// <summary>
        /// Message icon
        /// </summary>
        public Icon IconType { get; set; }

        /// <summary>
        /// Button content
        /// </summary>
        public string OKButtonTitle { get; set; } = Resources.PopupOK;

        /// <summary>
        /// Button content
        /// </summary>
        public string CancelButtonTitle { get; set; } = Resources.PopupCancel;
    }
}

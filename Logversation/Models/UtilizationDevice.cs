namespace Logversation.Models
{
    /// <summary>
    /// The devices whose sound is recognized, and the name shown.
    /// </summary>
    public class UtilizationDevice
    {
        public enum Type
        {
            MicrophoneOnly,
            SpeakerOnly,
            BothDevices,
        }

        public Type UtilizationDeviceType { get; set; }
        public string UtilizationDeviceValue { get; set; }
        public bool IsFirstThing { get; set; }
        public bool IsLastThing { get; set; }
    }
}

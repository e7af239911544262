namespace Logversation.Models
{
    /// <summary>
    /// One entry of the conversation log: what the microphone or the speakers said.
    /// </summary>
    public class ConversationLog
    {
        public string Microphone { get; set; }
        public string Speaker { get; set; }
    }
}

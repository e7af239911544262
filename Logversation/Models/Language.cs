namespace Logversation.Models
{
    /// <summary>
    /// A recognition language: the code handed to the recognizer and the name shown.
    /// </summary>
    public class Language
    {
        public string LanguageID { get; set; }
        public string LanguageValue { get; set; }
        public bool IsFirstThing { get; set; }
        public bool IsLastThing { get; set; }
    }
}

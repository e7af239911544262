// Stands in for the request, config and response messages of Google.Cloud.Speech.V1, with only
// the members that Logversation uses.
namespace Google.Cloud.Speech.V1
{
    using Google.Protobuf;
    using Google.Protobuf.Collections;

    public sealed class StreamingRecognizeRequest
    {
        public StreamingRecognitionConfig StreamingConfig { get; set; }

        public ByteString AudioContent { get; set; } = ByteString.Empty;
    }

    public sealed class StreamingRecognitionConfig
    {
        public RecognitionConfig Config { get; set; }

        public bool InterimResults { get; set; }
    }

    public sealed class RecognitionConfig
    {
        public static class Types
        {
            public enum AudioEncoding
            {
                EncodingUnspecified = 0,
                Linear16 = 1,
            }
        }

        public Types.AudioEncoding Encoding { get; set; }

        public int SampleRateHertz { get; set; }

        /// <summary>
        /// This stub accepts null here, unlike the library's generated setter, which throws
        /// ArgumentNullException on null.
        /// </summary>
        public string LanguageCode { get; set; } = string.Empty;
    }

    public sealed class StreamingRecognizeResponse
    {
        public RepeatedField<StreamingRecognitionResult> Results { get; } = new RepeatedField<StreamingRecognitionResult>();
    }

    public sealed class StreamingRecognitionResult
    {
        public RepeatedField<SpeechRecognitionAlternative> Alternatives { get; } = new RepeatedField<SpeechRecognitionAlternative>();

        public bool IsFinal { get; set; }
    }

    public sealed class SpeechRecognitionAlternative
    {
        public string Transcript { get; set; } = string.Empty;
    }
}

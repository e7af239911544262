/*
 * Tests how the recognizer starts up for each device. A credentials path that does not exist makes
 * initialization finish at once, with only the enabled device marked JsonFileIsNotFound. An
 * existing path lets recognition run until it is stopped, and then each enabled device calls its
 * read-out-finished handler.
 */
namespace Logversation.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Logversation.SpeechToText;
    using Xunit;

    /// <summary>
    /// Runs the recognizer on the Google.Cloud.Speech.V1 stand-in. Both tests set the process's
    /// GOOGLE_APPLICATION_CREDENTIALS, so they stay in one class and run one at a time.
    /// </summary>
    public class RealTimeSpeechToTextTests
    {
        [Fact]
        public void WithoutKeyFileEachEnabledDeviceReportsIt()
        {
            // A fresh GUID under the temp folder names a file that does not exist.
            Environment.SetEnvironmentVariable("GOOGLE_APPLICATION_CREDENTIALS", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            // Speaker recognition is left disabled, which is why SpeakerError is expected to stay
            // NoProblem.
            var recognizer = new RealTimeSpeechToText() { LanguageCode = "en-US", IsEnabledMicrophoneRecognition = true };

            // Without credentials, the task must already be complete when the call returns,
            // without being awaited.
            Assert.True(recognizer.InitializeStreamingRecognitionSpeechAsync().IsCompleted);
            Assert.Equal(RealTimeSpeechToText.Error.JsonFileIsNotFound, recognizer.MicrophoneError);
            Assert.Equal(RealTimeSpeechToText.Error.NoProblem, recognizer.SpeakerError);
        }

        [Fact]
        public async Task WithKeyFileRecognitionEndsAfterStopWithFinalTranscripts()
        {
            // GetTempFileName creates the file, so the credentials path exists even though the
            // file is empty.
            string keyFile = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("GOOGLE_APPLICATION_CREDENTIALS", keyFile);
            var finished = new List<string>();
            var recognizer = new RealTimeSpeechToText()
            {
                LanguageCode = "ja-JP",
                IsEnabledMicrophoneRecognition = true,
                IsEnabledSpeakerRecognition = true,
                ReadOutFinishedWithMicrophoneEventHandler = (transcript, streamWriter) => { lock (finished) finished.Add("Microphone"); },
                ReadOutFinishedWithSpeakerEventHandler = (transcript, streamWriter) => { lock (finished) finished.Add("Speaker"); },
            };

            var recognition = recognizer.InitializeStreamingRecognitionSpeechAsync();
            Assert.Equal(RealTimeSpeechToText.Error.NoProblem, recognizer.MicrophoneError);
            Assert.Equal(RealTimeSpeechToText.Error.NoProblem, recognizer.SpeakerError);
            // The task must still be running here, so recognition ends only through the stop call
            // below.
            Assert.False(recognition.IsCompleted);

            await recognizer.StopStreamingRecognitionSpeechAsync();
            // Racing against a 10-second delay bounds the wait; recognition winning the race shows
            // it ended after the stop instead of hanging.
            Assert.Same(recognition, await Task.WhenAny(recognition, Task.Delay(10000)));
            // Sorting removes any dependence on which device finished first, and exactly one entry
            // per device is required.
            Assert.Equal(new[] { "Microphone", "Speaker" }, finished.ToArray().OrderBy(device => device));
            File.Delete(keyFile);
        }
    }
}

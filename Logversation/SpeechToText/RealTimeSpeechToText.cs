namespace Logversation.SpeechToText
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using Google.Cloud.Speech.V1;
    using Google.Protobuf;
    using Grpc.Core;
    using LogversationInformation.Information;
    using NAudio;
    using NAudio.Wave;
    using NAudio.Wave.SampleProviders;

    /// <summary>
    /// Recognizes in real time what the microphone hears and what the speakers play, each device on
    /// a streaming recognition of its own. Final transcripts are appended to a transcript file of
    /// the session under the logs folder.
    /// </summary>
    public class RealTimeSpeechToText
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public enum Error
        {
            NoProblem,
            DllCanNotBeLoaded,
            NetConnectionIsNotWorking,
            JsonFileIsNotFound,
            UnexpectedError,
            DeviceIsNotFound,
            DeviceIsNotAvailable,
        }

        public delegate void ReadOutResultDelegate(string transcript, StreamWriter streamWriter);
        public delegate void ReadOutFinishedDelegate(string transcript, StreamWriter streamWriter);

        /// <summary>
        /// The audio of both devices is sent as 16-bit mono LINEAR16 at this rate. The speakers'
        /// own rate is known only once their capture has opened, so their audio is resampled.
        /// </summary>
        private const int SampleRate = 16000;
        private const string CredentialsVariable = "GOOGLE_APPLICATION_CREDENTIALS";
        /// <summary>
        /// The HRESULT that Core Audio gives when there is no such audio endpoint.
        /// </summary>
        private const int E_NOTFOUND = unchecked((int)0x80070490);

        public string LanguageCode { get; set; }
        public bool IsEnabledMicrophoneRecognition { get; set; }
        public bool IsEnabledSpeakerRecognition { get; set; }
        public Error MicrophoneError { get; private set; }
        public Error SpeakerError { get; private set; }
        public ReadOutResultDelegate ReadOutResultWithMicrophoneEventHandler { get; set; }
        public ReadOutFinishedDelegate ReadOutFinishedWithMicrophoneEventHandler { get; set; }
        public ReadOutResultDelegate ReadOutResultWithSpeakerEventHandler { get; set; }
        public ReadOutFinishedDelegate ReadOutFinishedWithSpeakerEventHandler { get; set; }

        private SpeechClient.StreamingRecognizeStream MicrophoneStream;
        private SpeechClient.StreamingRecognizeStream SpeakerStream;
        private IWaveIn MicrophoneCapture;
        private IWaveIn SpeakerCapture;
        /// <summary>
        /// Serializes the writes to the streams. Once IsWritingMore is cleared, captured audio is
        /// no longer sent, so the request streams can be completed.
        /// </summary>
        private readonly object WriteLock = new object();
        private bool IsWritingMore;

        /// <summary>
        /// Opens a streaming recognition for each enabled device and sets each device's error
        /// before it returns. The returned task reads the responses and ends once the streams
        /// have ended.
        /// </summary>
        public Task InitializeStreamingRecognitionSpeechAsync()
        {
            MicrophoneError = Error.NoProblem;
            SpeakerError = Error.NoProblem;
            MicrophoneStream = null;
            SpeakerStream = null;
            if (IsEnabledMicrophoneRecognition)
            {
                MicrophoneStream = OpenStreamingRecognition(out Error error);
                MicrophoneError = error;
            }
            if (IsEnabledSpeakerRecognition)
            {
                SpeakerStream = OpenStreamingRecognition(out Error error);
                SpeakerError = error;
            }
            if (MicrophoneStream == null && SpeakerStream == null)
            {
                return Task.CompletedTask;
            }

            lock (WriteLock)
            {
                IsWritingMore = true;
            }
            Directory.CreateDirectory(ApplicationInformation.LogsFolderPath);
            var transcriptWriter = new StreamWriter(Path.Combine(ApplicationInformation.LogsFolderPath, $"Transcript_{DateTime.Now:yyyyMMdd_HHmmss}.txt"), true)
            {
                AutoFlush = true,
            };
            return ReadResponsesUntilEndAsync(transcriptWriter,
                ReadResponsesAsync(MicrophoneStream, "Microphone", ReadOutResultWithMicrophoneEventHandler, ReadOutFinishedWithMicrophoneEventHandler, transcriptWriter),
                ReadResponsesAsync(SpeakerStream, "Speaker", ReadOutResultWithSpeakerEventHandler, ReadOutFinishedWithSpeakerEventHandler, transcriptWriter));
        }

        private SpeechClient.StreamingRecognizeStream OpenStreamingRecognition(out Error error)
        {
            if (!File.Exists(Environment.GetEnvironmentVariable(CredentialsVariable)))
            {
                error = Error.JsonFileIsNotFound;
                return null;
            }
            try
            {
                SpeechClient.StreamingRecognizeStream stream = SpeechClient.Create().StreamingRecognize();
                stream.WriteAsync(new StreamingRecognizeRequest()
                {
                    StreamingConfig = new StreamingRecognitionConfig()
                    {
                        Config = new RecognitionConfig()
                        {
                            Encoding = RecognitionConfig.Types.AudioEncoding.Linear16,
                            SampleRateHertz = SampleRate,
                            LanguageCode = LanguageCode,
                        },
                        InterimResults = true,
                    },
                }).GetAwaiter().GetResult();
                error = Error.NoProblem;
                return stream;
            }
            catch (Exception e)
            {
                Logger.Error(e, "The streaming recognition could not be opened.");
                error = e is DllNotFoundException || e.InnerException is DllNotFoundException ? Error.DllCanNotBeLoaded
                    : (e as RpcException)?.StatusCode == StatusCode.Unavailable ? Error.NetConnectionIsNotWorking
                    : Error.UnexpectedError;
                return null;
            }
        }

        private static async Task ReadResponsesUntilEndAsync(StreamWriter transcriptWriter, params Task[] readers)
        {
            using (transcriptWriter)
            {
                await Task.WhenAll(readers);
            }
        }

        /// <summary>
        /// Hands interim transcripts to readOutResult, and appends final ones to the transcript
        /// file before handing them to readOutFinished.
        /// </summary>
        private static async Task ReadResponsesAsync(SpeechClient.StreamingRecognizeStream stream, string device,
            ReadOutResultDelegate readOutResult, ReadOutFinishedDelegate readOutFinished, StreamWriter transcriptWriter)
        {
            if (stream == null)
            {
                return;
            }
            try
            {
                while (await stream.ResponseStream.MoveNext(CancellationToken.None))
                {
                    foreach (StreamingRecognitionResult result in stream.ResponseStream.Current.Results)
                    {
                        string transcript = result.Alternatives.FirstOrDefault()?.Transcript ?? string.Empty;
                        if (!result.IsFinal)
                        {
                            readOutResult?.Invoke(transcript, transcriptWriter);
                            continue;
                        }
                        lock (transcriptWriter)
                        {
                            transcriptWriter.WriteLine($"{DateTime.Now:HH:mm:ss} {device}: {transcript}");
                        }
                        readOutFinished?.Invoke(transcript, transcriptWriter);
                    }
                }
            }
            catch (RpcException e)
            {
                // The service may end a stream with an error, for example one that ran too long.
                // The stream has ended all the same.
                Logger.Error(e, $"The {device} recognition stream ended with an error.");
            }
        }

        /// <summary>
        /// Starts capturing the enabled devices and sends what they capture to their streams.
        /// </summary>
        public void StartStreamingRecognitionSpeech()
        {
            if (MicrophoneStream != null)
            {
                MicrophoneError = StartCapture(() => new WaveInEvent() { WaveFormat = new WaveFormat(SampleRate, 16, 1) }, MicrophoneStream, out MicrophoneCapture);
            }
            if (SpeakerStream != null)
            {
                SpeakerError = StartCapture(() => new WasapiLoopbackCapture(), SpeakerStream, out SpeakerCapture);
            }
        }

        private Error StartCapture(Func<IWaveIn> createCapture, SpeechClient.StreamingRecognizeStream stream, out IWaveIn capture)
        {
            capture = null;
            try
            {
                capture = createCapture();
                // Whatever the capture's format, the stream gets 16-bit mono at SampleRate.
                var captured = new BufferedWaveProvider(capture.WaveFormat) { DiscardOnBufferOverflow = true, ReadFully = false };
                ISampleProvider samples = captured.ToSampleProvider();
                samples = samples.WaveFormat.Channels == 2 ? samples.ToMono() : new MultiplexingSampleProvider(new[] { samples }, 1);
                IWaveProvider linear16 = new WdlResamplingSampleProvider(samples, SampleRate).ToWaveProvider16();

                IWaveIn startedCapture = capture;
                capture.DataAvailable += (sender, e) =>
                {
                    captured.AddSamples(e.Buffer, 0, e.BytesRecorded);
                    var audio = new byte[e.BytesRecorded];
                    WriteAudio(stream, audio, linear16.Read(audio, 0, audio.Length));
                };
                capture.RecordingStopped += (sender, e) => startedCapture.Dispose();
                capture.StartRecording();
                return Error.NoProblem;
            }
            catch (Exception e)
            {
                Logger.Error(e, "The sound device could not be started.");
                capture?.Dispose();
                capture = null;
                if (e is MmException mmException)
                {
                    return mmException.Result == MmResult.BadDeviceId ? Error.DeviceIsNotFound : Error.DeviceIsNotAvailable;
                }
                if (e is COMException)
                {
                    return e.HResult == E_NOTFOUND ? Error.DeviceIsNotFound : Error.DeviceIsNotAvailable;
                }
                return Error.UnexpectedError;
            }
        }

        private void WriteAudio(SpeechClient.StreamingRecognizeStream stream, byte[] audio, int count)
        {
            lock (WriteLock)
            {
                if (!IsWritingMore || count <= 0)
                {
                    return;
                }
                try
                {
                    stream.WriteAsync(new StreamingRecognizeRequest() { AudioContent = ByteString.CopyFrom(audio, 0, count) }).Wait();
                }
                catch (AggregateException e)
                {
                    Logger.Error(e, "The captured sound could not be sent.");
                }
            }
        }

        /// <summary>
        /// Stops the capture and completes each request stream, after which the service gives
        /// its final results and ends the responses.
        /// </summary>
        public async Task StopStreamingRecognitionSpeechAsync()
        {
            MicrophoneCapture?.StopRecording();
            SpeakerCapture?.StopRecording();
            MicrophoneCapture = null;
            SpeakerCapture = null;
            lock (WriteLock)
            {
                IsWritingMore = false;
            }
            foreach (SpeechClient.StreamingRecognizeStream stream in new[] { MicrophoneStream, SpeakerStream })
            {
                if (stream != null)
                {
                    await stream.WriteCompleteAsync();
                }
            }
            MicrophoneStream = null;
            SpeakerStream = null;
        }
    }
}

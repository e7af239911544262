// Stands in for the SpeechClient of Google.Cloud.Speech.V1. Google's service can't be reached
// here, so the streaming recognition runs in process: its transcript tells how many seconds of
// LINEAR16 audio it got at the configured rate and the peak level of that audio.
namespace Google.Cloud.Speech.V1
{
    using System;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Grpc.Core;

    public class SpeechClient
    {
        public static SpeechClient Create()
        {
            return new SpeechClient();
        }

        public virtual StreamingRecognizeStream StreamingRecognize()
        {
            return new StreamingRecognizeStream();
        }

        /// <summary>
        /// One bidirectional streaming call. The first request carries the streaming config and
        /// the later ones carry audio.
        /// </summary>
        public sealed class StreamingRecognizeStream : IAsyncStreamReader<StreamingRecognizeResponse>
        {
            private readonly BlockingCollection<StreamingRecognizeResponse> Responses = new BlockingCollection<StreamingRecognizeResponse>();
            private readonly object AudioLock = new object();
            private StreamingRecognitionConfig StreamingConfig;
            private RpcException Failure;
            private long AudioBytes;
            private int PeakSample;

            public IAsyncStreamReader<StreamingRecognizeResponse> ResponseStream { get { return this; } }

            public StreamingRecognizeResponse Current { get; private set; }

            public Task WriteAsync(StreamingRecognizeRequest message)
            {
                lock (AudioLock)
                {
                    if (Failure != null)
                    {
                        return Task.FromException(Failure);
                    }
                    if (StreamingConfig == null)
                    {
                        // As the service does, a stream whose first request has no config fails.
                        if (message.StreamingConfig == null)
                        {
                            Failure = new RpcException(new Status(StatusCode.InvalidArgument, "The first request must carry a streaming config."));
                            Responses.CompleteAdding();
                        }
                        StreamingConfig = message.StreamingConfig;
                        return Task.CompletedTask;
                    }

                    byte[] audio = message.AudioContent.ToByteArray();
                    for (int i = 0; i + 1 < audio.Length; i += 2)
                    {
                        PeakSample = Math.Max(PeakSample, Math.Abs((int)(short)(audio[i] | audio[i + 1] << 8)));
                    }
                    AudioBytes += audio.Length;
                    if (StreamingConfig.InterimResults)
                    {
                        Responses.Add(Recognize(false));
                    }
                }
                return Task.CompletedTask;
            }

            /// <summary>
            /// Ends the requests: a final result is given for the audio since the last one, then
            /// the responses end.
            /// </summary>
            public Task WriteCompleteAsync()
            {
                lock (AudioLock)
                {
                    if (Failure == null)
                    {
                        Responses.Add(Recognize(true));
                        AudioBytes = 0;
                        PeakSample = 0;
                        Responses.CompleteAdding();
                    }
                }
                return Task.CompletedTask;
            }

            public Task<bool> MoveNext(CancellationToken cancellationToken)
            {
                return Task.Run(() =>
                {
                    if (!Responses.TryTake(out StreamingRecognizeResponse response, Timeout.Infinite, cancellationToken))
                    {
                        if (Failure != null)
                        {
                            throw Failure;
                        }
                        return false;
                    }
                    Current = response;
                    return true;
                });
            }

            private StreamingRecognizeResponse Recognize(bool isFinal)
            {
                double seconds = AudioBytes / 2.0 / StreamingConfig.Config.SampleRateHertz;
                var result = new StreamingRecognitionResult() { IsFinal = isFinal };
                result.Alternatives.Add(new SpeechRecognitionAlternative()
                {
                    Transcript = string.Format(CultureInfo.InvariantCulture, "{0:0.0} seconds of audio, peak level {1}%", seconds, PeakSample * 100 / 32768),
                });
                var response = new StreamingRecognizeResponse();
                response.Results.Add(result);
                return response;
            }
        }
    }
}

/*
 * Streams speech audio, from a file or a microphone, to a speech-translation WebSocket service as
 * protobuf TranslateRequest messages. It collects source and translated subtitles and synthesized
 * speech from the TranslateResponse messages that come back, and can play that speech aloud. The
 * constructor binds the audio devices and starts the long-running playback loop. StartAsync reads
 * a connection grant, opens the socket and sends StartSession, then runs two tasks: one
 * reassembles socket frames into responseQueue, and the other dispatches them by event type. The
 * shared stopRequested flag ends both tasks, and finished TTS sentences go through playbackQueue
 * to PlaybackLoopAsync for decoding into waveProvider.
 */
using Concentus;
using Concentus.Enums;
using Concentus.Oggfile;
using Concentus.Structs;
using Data.Speech.Ast;
using Data.Speech.Common;
using Data.Speech.Event;
using Data.Speech.Understanding;
using Google.Protobuf;
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using PortAudioSharp;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Timer = System.Timers.Timer;

public sealed partial class SpeechTranslationClient
{
    /// <summary>
    /// Signature for progress subscribers; StreamFileAsync reports after every chunk it sends,
    /// through OnProgressChanged.
    /// </summary>
    public delegate void ProgressHandler(object sender, RecognitionProgressEventArgs e);
    private ProgressHandler progressHandler;
    /// <summary>
    /// Receives the billing metadata of each UsageResponse event, as text.
    /// </summary>
    private readonly BlockingCollection<string> usageQueue = new BlockingCollection<string>();
    /// <summary>
    /// Lifetime token of PlaybackLoopAsync, separate from the per-session token passed to
    /// StartAsync; cancelling it ends the loop and cuts short its wait for buffer space.
    /// </summary>
    private readonly CancellationTokenSource cancellationSource = new CancellationTokenSource();
    private Action<int, int, int, string, int, int> statusCallback;
    private OpusDecoder opusDecoder;
    /// <summary>
    /// Shared stop flag for a session. A close frame, SessionFailed, SessionCanceled,
    /// SessionFinished or a send failure sets it. Both StartAsync loops and StreamFileAsync read
    /// it, and StartAsync clears it at the start of each session.
    /// </summary>
    public bool stopRequested;
    /// <summary>
    /// Replaced for every session in StartAsync.
    /// </summary>
    private ClientWebSocket webSocket = new ClientWebSocket();
    /// <summary>
    /// Hand-off from the receive task, which adds parsed responses, to the response task, which
    /// takes them.
    /// </summary>
    private BlockingCollection<TranslateResponse> responseQueue = new BlockingCollection<TranslateResponse>();
    /// <summary>
    /// Each item is one complete Ogg Opus sentence, already rewound to position 0.
    /// </summary>
    private BlockingCollection<MemoryStream> playbackQueue = new BlockingCollection<MemoryStream>();
    /// <summary>
    /// Gathers the TTS bytes of the sentence in progress, and only while playTranslation is set.
    /// </summary>
    private MemoryStream ttsBuffer = new MemoryStream();
    private WaveOutEvent waveOut;
    /// <summary>
    /// Holds 48 kHz, 16-bit mono PCM; 10 seconds is 48000 × 2 × 10 = 960000 bytes.
    /// </summary>
    private BufferedWaveProvider waveProvider;
    private StreamParameters inputParameters;
    private PortAudioSharp.Stream inputStream;
    private bool playTranslation;
    private bool isEnabled = true;
    private bool useMicrophone;
    /// <summary>
    /// Together with translatedText and ttsAudio, accumulates one session's output, which
    /// SaveTranscriptAsync writes out.
    /// </summary>
    private StringBuilder sourceText = new StringBuilder();
    private StringBuilder translatedText = new StringBuilder();
    private MemoryStream ttsAudio = new MemoryStream();
    private Stopwatch stopwatch;
    private Timer timer;
    /// <summary>
    /// Static, so each constructed client overwrites the folders that every instance uses.
    /// </summary>
    private static string dataDirectory = string.Empty;
    private static string keyDirectory = string.Empty;

    /// <summary>
    /// Resolves both audio devices by exact name and starts the output device playing. Background
    /// work begins before device lookup, so playback is already waiting when sessions start.
    /// </summary>
    public SpeechTranslationClient(string inputDeviceName, string outputDeviceName, bool playback = false, bool enabled = true, bool microphone = false, string keyFolder = "", string dataFolder = "")
    {
        dataDirectory = dataFolder; keyDirectory = keyFolder;
        playTranslation = playback; isEnabled = enabled;
        useMicrophone = microphone;
        StartUsageReporting();
        // Started without await so the loop runs for the lifetime of the client, past the end of
        // each session; only a decode error breaks it.
        PlaybackLoopAsync();
        // PortAudio must be initialized before DeviceCount or GetDeviceInfo are queried.
        PortAudio.Initialize();
        // 1. 取得目標輸入裝置 index
        int device = -1;
        // Takes the first device whose name matches exactly; with no match, device stays -1.
        for (int i = 0; i < PortAudio.DeviceCount; i++)
        {
            if (PortAudio.GetDeviceInfo(i).name == inputDeviceName)
            {
                device = i;
                break;
            }
        }
        // The device's default low input latency becomes the suggested latency of the mono Float32
        // input parameters kept below; no input stream is opened here.
        var inputDevice = PortAudio.GetDeviceInfo(device);
        Console.WriteLine(StringTable.Get(88647725) + device + StringTable.Get(88647755) + inputDevice.name + StringTable.Get(88647746));
        // 2. 設定輸入參數

        inputParameters = new StreamParameters
        {
            device = device,
            channelCount = 1,
            sampleFormat = SampleFormat.Float32,
            suggestedLatency = inputDevice.defaultLowInputLatency,
            hostApiSpecificStreamInfo = IntPtr.Zero
        };
        // 5. 初始化播放裝置
        int outputDeviceNumber = -1;
        // Output devices are matched by ProductName; with no match the number stays -1, which
        // NAudio's WaveOutEvent treats as the default mapper device.
        for (int n = 0; n < WaveOut.DeviceCount; n++)
        {
            var caps = WaveOut.GetCapabilities(n);
            // 找出有連結揚聲器的裝置
            if (caps.ProductName == outputDeviceName)
            {
                outputDeviceNumber = n;
                Console.WriteLine(caps.ProductName);
                break;
            }
        }
        waveOut = new WaveOutEvent { DeviceNumber = outputDeviceNumber };
        // This format must match the decoder in PlaybackLoopAsync, which yields 48 kHz mono 16-bit
        // samples.
        waveProvider = new BufferedWaveProvider(new WaveFormat(48000, 16, 1))
        {
            BufferDuration = TimeSpan.FromSeconds(10)
        };
        // Playback starts at once, so decoded audio added to the provider later is heard as soon
        // as it arrives.
        waveOut.Init(waveProvider);
        waveOut.Play();
    }

    /// <summary>
    /// Sends the file unchanged in bufferSize chunks; StartAsync passes 3200 bytes, which is 100 ms
    /// of 16 kHz 16-bit mono audio. Together with the 100 ms delay in SendAudioAsync, this keeps
    /// sending near real time. Cancellation is absorbed here.
    /// </summary>
    private async Task StreamFileAsync(string filePath, int bufferSize, WebSocket socket, string sessionId, CancellationToken cancellation)
    {
        try
        {
            FileInfo fileInfo = new FileInfo(filePath);
            long fileLength = fileInfo.Length;
            long sent = 0L;
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[bufferSize];
                int read;
                // The stop flag is checked after each read, so a chunk read while stopping is
                // dropped, not sent. An empty file never enters the loop, so the percentage never
                // divides by zero.
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0 && !stopRequested)
                {
                    await SendAudioAsync(socket, sessionId, buffer, read, cancellation);
                    sent += read;
                    // Example: for a 32000-byte file, the first 3200-byte chunk reports 10 percent
                    // and the tenth reports 100.
                    OnProgressChanged(new RecognitionProgressEventArgs
                    {
                        Segment = default,
                        TotalBytes = fileLength,
                        Percent = (double)sent / fileLength * 100
                    });
                }
            }
        }
        catch (TaskCanceledException)
        {
        }
    }

    /// <summary>
    /// Has no await, so it finishes synchronously. A message that does not parse as a
    /// TranslateResponse is dropped without notice.
    /// </summary>
    private async Task ParseResponseAsync(byte[] responseBytes)
    {
        try
        {
            TranslateResponse item = TranslateResponse.Parser.ParseFrom(responseBytes);
            responseQueue.Add(item);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Decodes each queued Ogg Opus sentence into PCM and feeds it to waveProvider, one sentence at
    /// a time, in queue order.
    /// </summary>
    private async Task PlaybackLoopAsync()
    {
        try
        {
            while (!cancellationSource.IsCancellationRequested)
            {
                try
                {
                    // Checking Count before Take keeps this loop from blocking its caller; when the
                    // queue is empty it waits 50 ms before looking again.
                    if (playbackQueue.Count > 0)
                    {
                        MemoryStream source = playbackQueue.Take();
                        // A new decoder per sentence, because each queued stream is a separate Ogg
                        // stream and decoder state must not carry over.
                        OpusDecoder decoder = new OpusDecoder(48000, 1);
                        OpusOggReadStream oggStream = new OpusOggReadStream(decoder, source);
                        while (oggStream.HasNextPacket)
                        {
                            // Packets that decode to null yield no samples and are skipped.
                            short[] samples = oggStream.DecodeNextPacket();
                            if (samples == null)
                            {
                                continue;
                            }
                            // Two bytes per 16-bit sample: for example, 960 samples become 1920
                            // bytes.
                            byte[] pcm = new byte[samples.Length * 2];
                            Buffer.BlockCopy(samples, 0, pcm, 0, pcm.Length);
                            // Waits until the 10-second buffer has room for this packet, so
                            // AddSamples never overflows it. The wait is abandoned when the client's
                            // lifetime ends.
                            while (waveProvider.BufferedBytes >= waveProvider.BufferLength - pcm.Length)
                            {
                                await Task.Delay(50);
                                if (cancellationSource.IsCancellationRequested)
                                {
                                    break;
                                }
                            }
                            waveProvider.AddSamples(pcm, 0, pcm.Length);
                        }
                    }
                    else
                    {
                        await Task.Delay(50);
                    }
                }
                catch (TaskCanceledException)
                {
                    // A cancelled delay only restarts the loop, which then checks the lifetime
                    // token again.
                    continue;
                }
                catch (Exception)
                {
                    // Any other exception ends playback for the rest of the client's lifetime.
                    break;
                }
            }
        }
        catch (TaskCanceledException)
        {
        }
    }

    /// <summary>
    /// Wraps one audio chunk in a TaskRequest for the session, sends it, then waits 100 ms. A
    /// cancelled token is absorbed, so the caller gets no exception.
    /// </summary>
    private async Task SendAudioAsync(WebSocket socket, string sessionId, byte[] audioBytes, int audioLength, CancellationToken cancellation)
    {
        try
        {
            cancellation.ThrowIfCancellationRequested();
            TranslateRequest translateRequest = new TranslateRequest
            {
                RequestMeta = new RequestMeta
                {
                    SessionID = sessionId
                },
                Event = Data.Speech.Event.Type.TaskRequest,
                SourceAudio = new Data.Speech.Understanding.Audio
                {
                    BinaryData = ByteString.CopyFrom(audioBytes, 0, audioLength)
                }
            };
            // ByteString.CopyFrom copies the bytes, so the caller may refill its buffer at once.
            // Each chunk goes out as one complete binary message.
            await socket.SendAsync(new ArraySegment<byte>(translateRequest.ToByteArray()), WebSocketMessageType.Binary, endOfMessage: true, cancellation);
            await Task.Delay(100);
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Runs one translation session and returns when both of its tasks end. It sets up the corpus
    /// and credentials, connects, sends StartSession, and waits for the service's SessionStarted
    /// before any audio is sent.
    /// </summary>
    public async Task StartAsync(CancellationToken cancellation, string filePath, string outputPath, string connectResponseJson, string sourceLanguage, string targetLanguage)
    {
        // When no corpus context text is read, Context stays the empty string.
        string text = ReadCorpusContext(StringTable.Get(88649233));
        Corpus corpus = new Corpus();
        corpus.Context = string.Empty;
        if (text != string.Empty)
        {
            corpus.Context = text;
        }
        CorpusBuilder corpusBuilder = new CorpusBuilder();
        string publicKeyPath = keyDirectory + StringTable.Get(88649248);
        string privateKeyPath = keyDirectory + StringTable.Get(88649270);
        // Verify checks three fields of the connect response with the two key files and returns
        // the grant that holds the endpoint and header values read below.
        RsaTokenVerifier verifier = new RsaTokenVerifier(publicKeyPath, privateKeyPath);
        JObject connectResponse = JObject.Parse(connectResponseJson);
        JObject grant = verifier.Verify(connectResponse[StringTable.Get(88649307)].ToString(), connectResponse[StringTable.Get(88649326)].ToString(), connectResponse[StringTable.Get(88649330)].ToString());
        corpusBuilder.Build();
        string baseUrl = grant[StringTable.Get(88649609)].ToString();
        // These grant fields hold JSON string arrays stored as text; only the first element is
        // used, and an empty array throws.
        string route = JsonSerializer.Deserialize<string[]>(grant[StringTable.Get(88649606)].ToString())[0];
        string resourceId = JsonSerializer.Deserialize<string[]>(grant[StringTable.Get(88649623)].ToString())[0];
        string appKey = JsonSerializer.Deserialize<string[]>(grant[StringTable.Get(88649638)].ToString())[0];
        byte[] encoded = Convert.FromBase64String(grant[StringTable.Get(88649649)].ToString());
        string decoded = Encoding.UTF8.GetString(encoded);
        // The access key is the middle 32 characters of the decoded grant value. For a
        // 96-character value, offset is (96 − 32) / 2 = 32, so characters 32 to 63 are taken.
        int offset = (decoded.Length - 32) / 2;
        string accessKey = decoded.Substring(offset, 32);
        int chunkSize = 3200;
        string url = baseUrl + StringTable.Get(88661899) + route;
        // Per-session state is reset here so a repeated StartAsync call does not mix text or audio
        // from an earlier session, and connects a fresh ClientWebSocket, which can only connect once.
        stopRequested = false;
        webSocket = new ClientWebSocket();
        sourceText = new StringBuilder();
        translatedText = new StringBuilder();
        ttsAudio = new MemoryStream();
        // One session id ties every request of this session together; the extra header gets its
        // own GUID per connection.
        string sessionId = Guid.NewGuid().ToString();
        webSocket.Options.SetRequestHeader(StringTable.Get(88649665), appKey);
        webSocket.Options.SetRequestHeader(StringTable.Get(88649685), accessKey);
        webSocket.Options.SetRequestHeader(StringTable.Get(88649726), resourceId);
        webSocket.Options.SetRequestHeader(StringTable.Get(88649478), Guid.NewGuid().ToString());
        // Connecting uses CancellationToken.None, so the caller's token cannot abort the
        // handshake.
        await webSocket.ConnectAsync(new Uri(url), CancellationToken.None);
        // Declares source audio as 16 kHz, 16-bit mono, matching the chunk pacing, and target
        // audio at 48 kHz, matching the playback decoder.
        TranslateRequest translateRequest = new TranslateRequest
        {
            RequestMeta = new RequestMeta
            {
                SessionID = sessionId
            },
            Event = Data.Speech.Event.Type.StartSession,
            User = new User
            {
                Uid = UserIdProvider.GetUserId(),
                Did = StringTable.Get(88649519)
            },
            SourceAudio = new Data.Speech.Understanding.Audio
            {
                Format = StringTable.Get(88649509),
                Rate = 16000,
                Bits = 16,
                Channel = 1
            },
            TargetAudio = new Data.Speech.Understanding.Audio
            {
                Format = StringTable.Get(88649523),
                Rate = 48000
            },
            Request = new ReqParams
            {
                Mode = StringTable.Get(88649548),
                SourceLanguage = sourceLanguage,
                TargetLanguage = targetLanguage,
                Corpus = corpus
            }
        };
        await webSocket.SendAsync(new ArraySegment<byte>(translateRequest.ToByteArray()), WebSocketMessageType.Binary, endOfMessage: true, cancellation);

        // Dispatches queued responses by event type until the stop flag is set or the socket
        // leaves the Open state.
        Task responseTask = Task.Run(async () =>
        {
            try
            {
                while (!stopRequested && webSocket.State == WebSocketState.Open)
                {
                    TranslateResponse translateResponse;
                    try
                    {
                        // Waits at most 100 ms, so the loop also ends when the socket closes or
                        // fails without a session-ending event.
                        if (!responseQueue.TryTake(out translateResponse, 100))
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        // Any exception from the queue ends dispatching.
                        break;
                    }
                    Data.Speech.Event.Type eventType = translateResponse.Event;
                    if (eventType == Data.Speech.Event.Type.SessionStarted)
                    {
                        // Sending runs in its own unawaited task, so subtitles and TTS keep being
                        // dispatched while audio streams.
                        Task.Run(async () =>
                        {
                            try
                            {
                                cancellation.ThrowIfCancellationRequested();
                                if (useMicrophone)
                                {
                                    // The microphone path returns without sending FinishSession
                                    // here.
                                    CaptureMicrophoneAsync(webSocket, sessionId, cancellation);
                                    return;
                                }
                                await StreamFileAsync(filePath, chunkSize, webSocket, sessionId, cancellation);
                                // A stop during streaming means the session has already ended or
                                // failed, so FinishSession is not sent.
                                if (stopRequested)
                                {
                                    return;
                                }
                                // FinishSession tells the service that the whole file has been
                                // sent.
                                TranslateRequest finishRequest = new TranslateRequest
                                {
                                    RequestMeta = new RequestMeta
                                    {
                                        SessionID = sessionId
                                    },
                                    Event = Data.Speech.Event.Type.FinishSession
                                };
                                await webSocket.SendAsync(new ArraySegment<byte>(finishRequest.ToByteArray()), WebSocketMessageType.Binary, endOfMessage: true, cancellation);
                            }
                            catch (OperationCanceledException)
                            {
                            }
                            catch
                            {
                                // Any other send failure ends the session through the shared flag.
                                stopRequested = true;
                            }
                        });
                    }
                    else if (eventType == Data.Speech.Event.Type.SourceSubtitleEnd)
                    {
                        // Only end-of-subtitle texts are kept, and they are joined with no
                        // separator.
                        sourceText.Append(translateResponse.Text);
                    }
                    else if (eventType == Data.Speech.Event.Type.TranslationSubtitleEnd)
                    {
                        translatedText.Append(translateResponse.Text);
                    }
                    else if (eventType == Data.Speech.Event.Type.Ttsresponse)
                    {
                        // ttsAudio keeps every TTS byte for the output file, whether or not
                        // playback is on.
                        ttsAudio.Write(translateResponse.Data.ToByteArray());
                        if (playTranslation)
                            ttsBuffer.Write(translateResponse.Data.ToByteArray());
                    }
                    else if (eventType == Data.Speech.Event.Type.TtssentenceEnd)
                    {
                        // A sentence end with empty Data hands the gathered sentence to the
                        // playback loop. A new stream is then started so that the queued one is
                        // never written again.
                        if (playTranslation)
                            if (translateResponse.Data.Length == 0 && ttsBuffer.Length > 0)
                            {
                                // The reader starts where the stream stands, so the sentence is
                                // rewound after being written.
                                ttsBuffer.Position = 0;
                                playbackQueue.Add(ttsBuffer);
                                ttsBuffer = new MemoryStream();
                            }
                    }
                    else if (eventType == Data.Speech.Event.Type.UsageResponse)
                    {
                        // Billing metadata from the response meta goes to usageQueue as text.
                        usageQueue.Add(translateResponse.ResponseMeta.Billing.ToString());
                    }
                    else if (eventType == Data.Speech.Event.Type.SessionFailed)
                    {
                        // A failed session stops both loops through the shared flag.
                        stopRequested = true;
                    }
                    else if (eventType == Data.Speech.Event.Type.SessionCanceled)
                    {
                        // A canceled session stops both loops the same way.
                        stopRequested = true;
                    }
                    else if (eventType == Data.Speech.Event.Type.SessionFinished)
                    {
                        // The transcript and audio are written only when some TTS audio arrived,
                        // before StartAsync returns; a failed write fails StartAsync.
                        if (ttsAudio.Length > 0)
                        {
                            await SaveTranscriptAsync(outputPath);
                        }
                        // Set after saving, so the loops end only once the files are written.
                        stopRequested = true;
                    }
                }
            }
            catch (TaskCanceledException)
            {
            }
        });

        // Reads whole WebSocket messages, which may arrive in several frames, into a 64 KiB buffer
        // and parses each one into responseQueue.
        Task receiveTask = Task.Run(async () =>
        {
            try
            {
                byte[] buffer = new byte[65536];
                while (!stopRequested && webSocket.State == WebSocketState.Open)
                {
                    using (MemoryStream message = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            // Uses CancellationToken.None, so only a close, a socket error or the
                            // stop flag ends this loop.
                            result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer, 0, buffer.Length), CancellationToken.None);
                            // A close frame stops the session and drops any part of a message read
                            // so far.
                            if (result.MessageType == WebSocketMessageType.Close)
                            {
                                stopRequested = true;
                                break;
                            }
                            message.Write(buffer, 0, result.Count);
                        }
                        while (!result.EndOfMessage);
                        if (stopRequested)
                        {
                            break;
                        }
                        await ParseResponseAsync(message.ToArray());
                    }
                }
            }
            catch (TaskCanceledException)
            {
            }
        });

        try
        {
            try
            {
                // Other exceptions from either task pass to the caller after the finally block has
                // run.
                await Task.WhenAll(responseTask, receiveTask);
            }
            catch (TaskCanceledException)
            {
            }
        }
        finally
        {
            // The socket is closed only if it is still open; after the server's close it is no
            // longer in the Open state and this is skipped.
            if (webSocket.State == WebSocketState.Open)
            {
                await webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, StringTable.Get(88649562), CancellationToken.None);
            }
        }
    }

    /// <summary>
    /// Overwrites filePath with all TTS bytes of the session. It then appends the source and
    /// translated text to two files named from the current time, in a subfolder of dataDirectory
    /// that must already exist. A repeated name adds a new entry to the same file.
    /// </summary>
    private async Task SaveTranscriptAsync(string filePath)
    {
        await File.WriteAllBytesAsync(filePath, ttsAudio.ToArray());
        DateTime now = DateTime.Now;
        string fileName = now.ToString(StringTable.Get(88649570)) + StringTable.Get(88649585);
        string sourcePath = Path.Combine(dataDirectory, StringTable.Get(88647815), fileName);
        string content = StringTable.Get(88647837) + StringTable.Get(88647885) + DateTime.Now.ToString(StringTable.Get(88647912)) + StringTable.Get(88647926) + sourceText.ToString() + StringTable.Get(88647693);
        File.AppendAllText(sourcePath, content, Encoding.UTF8);
        now = DateTime.Now;
        fileName = now.ToString(StringTable.Get(88649570)) + StringTable.Get(88647706);
        string translationPath = Path.Combine(dataDirectory, StringTable.Get(88647815), fileName);
        content = StringTable.Get(88647837) + StringTable.Get(88647885) + DateTime.Now.ToString(StringTable.Get(88647912)) + StringTable.Get(88647926) + translatedText.ToString() + StringTable.Get(88647693);
        File.AppendAllText(translationPath, content, Encoding.UTF8);
    }
}

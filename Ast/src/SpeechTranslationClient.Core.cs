using Data.Speech.Common;
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

public sealed partial class SpeechTranslationClient
{
    /// <summary>
    /// Raised for each billing line of the session: the three usage amounts, their unit, and how
    /// many of the amounts were billed; the last value is always 0.
    /// </summary>
    public event Action<int, int, int, string, int, int> StatusChanged
    {
        add { statusCallback += value; }
        remove { statusCallback -= value; }
    }

    /// <summary>
    /// Starts the task that turns each billing line the response loop queues into a StatusChanged
    /// call, for as long as the process runs.
    /// </summary>
    private void StartUsageReporting()
    {
        Task.Run(() =>
        {
            foreach (string line in usageQueue.GetConsumingEnumerable(cancellationSource.Token))
            {
                Billing billing = Billing.Parser.ParseJson(line);
                int[] amounts = { billing.SourceAudioDuration, billing.TranslationCharacters, billing.TargetAudioDuration };
                statusCallback?.Invoke(amounts[0], amounts[1], amounts[2], billing.Unit, amounts.Count(amount => amount > 0), 0);
            }
        });
    }

    /// <summary>
    /// The text of the named file in the data folder, or string.Empty when there is none.
    /// </summary>
    private static string ReadCorpusContext(string name)
    {
        string path = Path.Combine(dataDirectory, name);
        return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }

    /// <summary>
    /// Captures 16 kHz mono from the chosen input device and sends it as 16-bit PCM in 3200-byte
    /// chunks (100 ms each) until a stop is requested or the token is cancelled.
    /// </summary>
    private async Task CaptureMicrophoneAsync(WebSocket socket, string sessionId, CancellationToken cancellation)
    {
        float[] samples = new float[1600];
        byte[] chunk = new byte[samples.Length * 2];
        inputStream = new PortAudioSharp.Stream(inputParameters, 16000, (uint)samples.Length);
        try
        {
            inputStream.Start();
            while (!stopRequested && !cancellation.IsCancellationRequested)
            {
                await Task.Run(() => inputStream.Read(samples));
                for (int i = 0; i < samples.Length; i++)
                {
                    short sample = (short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
                    chunk[2 * i] = (byte)sample;
                    chunk[2 * i + 1] = (byte)(sample >> 8);
                }
                await SendAudioAsync(socket, sessionId, chunk, chunk.Length, cancellation);
            }
        }
        finally
        {
            inputStream.Dispose();
        }
    }

    private void OnProgressChanged(RecognitionProgressEventArgs e)
    {
        progressHandler?.Invoke(this, e);
    }
}

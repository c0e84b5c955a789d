/*
 * Runs a console process that reads JSON commands line by line from one named pipe and writes
 * replies and status lines to a second pipe on the same server. One command builds a
 * SpeechTranslationClient from the message, turns its StatusChanged events into status lines, and
 * starts it on a background task. Two other commands cancel the latest session, and one of them
 * also ends the loop. The process exits when the input pipe closes or when that command arrives.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json;

internal sealed class ConsoleHost
{
    /// <summary>
    /// Replaced on each start, so the cancelling commands reach only the session started last.
    /// </summary>
    private static CancellationTokenSource cancellation;
    private static SpeechTranslationClient client;

    private static readonly Channel<string> messageChannel = Channel.CreateUnbounded<string>();

    private static async Task Main(string[] args)
    {
        // ConnectAsync without a timeout waits until the server side exists, and the output pipe
        // is not tried until the input pipe has connected.
        using (NamedPipeClientStream pipeIn = new NamedPipeClientStream(StringTable.Get(88661619), StringTable.Get(88659163), PipeDirection.In))
        {
            await pipeIn.ConnectAsync();
            using (StreamReader reader = new StreamReader(pipeIn))
            using (NamedPipeClientStream pipeOut = new NamedPipeClientStream(StringTable.Get(88661619), StringTable.Get(88659177), PipeDirection.Out))
            {
                await pipeOut.ConnectAsync();
                // Synchronized, because status lines, error lines and replies are written from
                // different threads.
                using (TextWriter writer = TextWriter.Synchronized(new StreamWriter(pipeOut) { AutoFlush = true }))
                {
                    Console.WriteLine(StringTable.Get(88659199));
                    while (true)
                    {
                        // A null line means the input pipe closed, which ends the loop and
                        // disposes both pipes.
                        string line = await reader.ReadLineAsync();
                        if (line == null)
                        {
                            break;
                        }

                        // Each line must hold one complete JSON object, and Newtonsoft also binds
                        // keys that differ from the property names only in case.
                        CommandMessage message = JsonConvert.DeserializeObject<CommandMessage>(line);
                        // Upper-casing makes the command checks case-insensitive; a message
                        // without cmd throws here.
                        string command = message.cmd.ToUpper();

                        if (command == StringTable.Get(88658966))
                        {
                            cancellation = new CancellationTokenSource();
                            client = new SpeechTranslationClient(message.MicName, message.SpeakerName, true, false, true, message.app_path, message.databasedir);
                            client.StatusChanged += async (sourceAudio, characters, targetAudio, unit, billedCount, reserved) =>
                            {
                                try
                                {
                                    // Usage with no billed amount produces no status line.
                                    if (billedCount <= 0)
                                    {
                                        return;
                                    }

                                    // Overwrites the GUID text at a random position and the next
                                    // one with the two-character code of that position. For
                                    // position 7, characters 7 and 8 become code[0] and code[1],
                                    // and the same code is also the second field of the status
                                    // line.
                                    string guid = Guid.NewGuid().ToString(StringTable.Get(88659105));
                                    // The upper bound is exclusive, so position runs from 0 to 30
                                    // and position + 1 is at most 31.
                                    int position = RandomNumberGenerator.GetInt32(0, 31);
                                    string code = position.ToString(StringTable.Get(88659129));
                                    char[] chars = guid.ToCharArray();
                                    chars[position] = code[0];
                                    chars[position + 1] = code[1];
                                    string token = new string(chars);

                                    string separator = StringTable.Get(88659120);
                                    // Gives seven fields joined by one separator, in the order of
                                    // the event's arguments with the code inserted second and the
                                    // token last.
                                    string statusLine = $"{sourceAudio}{separator}{code}{separator}{characters}{separator}{targetAudio}{separator}{unit}{separator}{billedCount}{separator}{token}";
                                    if (writer == null)
                                    {
                                        return;
                                    }

                                    // A failed write is dropped, so that status line is lost
                                    // without ending the handler.
                                    try
                                    {
                                        await writer.WriteLineAsync(statusLine);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                            };

                            // Each start gets its own log file, named from the local start time,
                            // in a fixed subfolder of databasedir.
                            string timestamp = DateTime.Now.ToString(StringTable.Get(88658978));
                            string logFilePath = Path.Combine(message.databasedir, StringTable.Get(88658997), timestamp + StringTable.Get(88659015));

                            // The session task is not awaited, so the loop keeps reading and a
                            // stop command can arrive while recognition runs. It takes this start's
                            // client and token, not those of a later start.
                            SpeechTranslationClient session = client;
                            CancellationToken cancellationToken = cancellation.Token;
                            Task.Run(async () =>
                            {
                                try
                                {
                                    await session.StartAsync(cancellationToken, string.Empty, logFilePath, message.Conn, message.SourceLang, message.TargetLang);
                                }
                                catch (TaskCanceledException)
                                {
                                }
                                catch (Exception ex)
                                {
                                    // Failures other than cancellation are sent over the output
                                    // pipe as a fixed prefix followed by the exception message,
                                    // while a cancelled session ends quietly.
                                    await writer.WriteLineAsync(StringTable.Get(88659144) + ex.Message);
                                }
                                finally
                                {
                                    session.StatusChanged -= null;
                                }
                            });
                            continue;
                        }

                        // Cancels the running session but keeps reading, so another start can
                        // follow.
                        if (command == StringTable.Get(88659054))
                        {
                            cancellation?.Cancel();
                            continue;
                        }

                        // Cancels and leaves the loop, which closes both pipes and lets Main
                        // return.
                        if (command == StringTable.Get(88659067))
                        {
                            cancellation?.Cancel();
                            break;
                        }

                        // Any other command gets a fixed reply and the loop goes on.
                        await writer.WriteLineAsync(StringTable.Get(88659056));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Describes one input line, where each property name is the JSON key it binds, matched apart
    /// from case.
    /// </summary>
    public sealed class CommandMessage
    {
        public string cmd { get; set; }

        public string MicName { get; set; }

        public string SpeakerName { get; set; }

        public string SourceLang { get; set; }

        public string TargetLang { get; set; }

        public string Conn { get; set; }

        public string app_path { get; set; }

        public string databasedir { get; set; }
    }
}

/*
 * Runs a window that starts up to two helper processes, talks to each over a pair of named pipes,
 * and turns the usage lines they send back into a charge shown in the status bar. A start button
 * launches its helper, waits for both pipes to connect, starts one reader task and sends a JSON
 * session command built from the language boxes and the signed-in user. Pressing the same button
 * again sends a stop command instead. Both readers push accepted lines into the shared
 * statusQueue, and the loop that Start begins on load takes them and prices each with three prices
 * fetched once from the server. StopServer sends a last command to each connected helper, disposes
 * its pipes and clears the reader flags, so a later start builds new ones.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using NAudio.Wave;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BilingualCall.Properties;
using BilingualCall.Models;
using System.Management;

public sealed partial class MainForm2 : Form
{
    #region << 字段成员 >> 

    CancellationTokenSource cancellationTokenSource;
    WaveInEvent waveIn; WaveOutEvent waveOut;
    int linesNeedTranslate = 0; int linesReceiveTranslated = 0; int linesAssistance = 0; int linesMe = 0;

    /// <summary>
    /// Pipe pair for the first helper: commands go out on bgCommandPipe and results come in on
    /// bgStatusPipe. Each stays null until StartBg connects it, and StopServer sets it back to
    /// null, which is how StartBg knows to create it again.
    /// </summary>
    NamedPipeServerStream bgCommandPipe; NamedPipeServerStream bgStatusPipe; StreamReader bgStatusReader; StreamWriter bgCommandWriter;
    /// <summary>
    /// Same pipe pair for the second helper, created by StartSB and cleared by StopServer.
    /// </summary>
    NamedPipeServerStream sbCommandPipe; NamedPipeServerStream sbStatusPipe; StreamReader sbStatusReader; StreamWriter sbCommandWriter;
    /// <summary>
    /// ConnectionRunning and ConnectionRunning2 make the next click on each start button send a
    /// stop instead of a new session, and dataReadThreadRunning and sbThreadRunning keep a second
    /// reader task off each helper's StreamReader.
    /// </summary>
    bool speechRunning; bool ConnectionRunning; bool dataReadThreadRunning; bool ConnectionRunning2; bool sbThreadRunning;

    System.ComponentModel.IContainer components;
    GroupBox groupBox1;
    ReaLTaiizor.Controls.ParrotExtendedFileSystemWatcher fileSystemWatcher1;
    Label label1;
    Label label2;
    ReaLTaiizor.Controls.BigLabel bigLabel1;
    GroupBox groupBox2;
    GroupBox groupBox3;
    Label label3;
    Label label4;
    PictureBox pictureBox1;
    StatusStrip statusStrip1;
    ReaLTaiizor.Controls.BigLabel bigLabel2;
    Label label5;
    PictureBox pictureBox2;
    PictureBox pictureBox3;
    Label label6;
    Label label7;
    Label label8;
    Label label9;
    Button btnStop;
    PictureBox pictureBox4;
    PictureBox pictureBox5;
    ToolStripStatusLabel toolStripStatusLabel1;
    NotifyIcon notifyIcon1;
    ContextMenuStrip contextMenuStrip1;
    ToolStripMenuItem toolStripMenuItem1;
    ToolStripMenuItem toolStripMenuItem2;
    ToolStripMenuItem toolStripMenuItem3;
    ToolStripMenuItem toolStripMenuItem4;
    GroupBox groupBox4;
    PictureBox pictureBox6;
    Label label10;
    Label label11;
    Button btnStart2;
    Button btnStart;
    ReaLTaiizor.Controls.BigLabel bigLabel3;
    Label label12;
    Label label13;
    ToolStripMenuItem toolStripMenuItem5;
    ToolStripMenuItem toolStripMenuItem6;
    ToolStripMenuItem toolStripMenuItem7;
    ToolStripMenuItem toolStripMenuItem8;
    ToolStripMenuItem toolStripMenuItem9;
    ToolStripMenuItem toolStripMenuItem10;
    ComboBox cbSendFrom;
    ComboBox cbAppLang;
    ComboBox cbDst;
    ComboBox cbSrc;
    ComboBox cbSrc2;
    ComboBox cbDst2;

    /// <summary>
    /// Written by both reader tasks and read by Start's loop on another pool thread;
    /// BlockingCollection lets those threads add and take without extra locking.
    /// </summary>
    BlockingCollection<string> statusQueue = new BlockingCollection<string>();
    string storagePath = AppStorage.StoragePath;
    string appendText = string.Empty;
    ReservedSlot helper = new ReservedSlot();
    ApiClient apiClient = new ApiClient(AppDataPaths.ServerAddress(), AppDataPaths.ServerPath());
    string curMode = string.Empty;
    string curAppName = string.Empty;

    #endregion

    #region << 构造函数 >> 

    public MainForm2()
    {
        // InitializeUI and LoadLanguage fill the combo boxes and button texts, so they come after
        // InitializeComponent.
        InitializeComponent();
        InitializeUI();
        LoadLanguage();
        InitializeAudio();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region << 处理上下文 >> 

    /// <summary>
    /// Runs on a pool thread until the helper closes its output pipe, so ReadLineAsync returns
    /// null, or until StopServer nulls bgStatusReader. Accepted lines go to statusQueue unchanged,
    /// for Start's loop to price.
    /// </summary>
    private async Task ReadAndStoreDataFromServer()
    {
        while (bgStatusReader != null)
        {
            var line = await bgStatusReader.ReadLineAsync();
            if (line == null) break;
            var pair = line.Split(b.em(-1845531142), StringSplitOptions.None);
            // Fewer than seven fields skips the test through the short-circuit. Otherwise field 1
            // is read as a start index into field 6, and the two characters found there must equal
            // field 1 itself, so a one-character field 1 never matches. For example, field 1 "05"
            // needs characters 5 and 6 of field 6 to be "05". A field 1 that is not a number, or a
            // slice past the end of field 6, throws and ends this task.
            if (pair.Length >= 7 && pair[1] == pair[6].Substring(int.Parse(pair[1]), 2))
            {
                statusQueue.Add(line);
            }
        }
    }
    /// <summary>
    /// Same filter as ReadAndStoreDataFromServer, for the second helper's pipe. Both readers feed
    /// the one statusQueue, so results from the two helpers are priced in arrival order.
    /// </summary>
    private async Task ReadAndStoreDataFromAssistance()
    {
        while (sbStatusReader != null)
        {
            var line = await sbStatusReader.ReadLineAsync();
            if (line == null) break;
            // A throw here likewise ends only the second helper's reader, and the first reader
            // keeps filling the queue.
            var pair = line.Split(b.em(-1845531142), StringSplitOptions.None);
            if (pair.Length >= 7 && pair[1] == pair[6].Substring(int.Parse(pair[1]), 2))
            {
                statusQueue.Add(line);
            }
        }
    }
    #endregion

    #region << 启动服务 >> 

    /// <summary>
    /// Toggles the first helper's session: a running one gets a stop command, otherwise the helper
    /// is launched, its pipes connected, the reader started once and the session command sent.
    /// </summary>
    private async void StartBg()
    {
        if (ConnectionRunning)
        {
            var request = JsonConvert.SerializeObject(new CommandWrapper<string>(b.em(-1845531466)));
            if (bgCommandWriter != null)
            {
                await bgCommandWriter.WriteLineAsync(request);
                await bgCommandWriter.FlushAsync();
            }
            // Cleared even when there is no writer, so the next click always starts a new session.
            ConnectionRunning = false;
            if (Settings.Default.AppLanguage == b.em(-1845531516)) btnStart.Text = b.em(-1845531463);
            else btnStart.Text = b.em(-1845531476);
            return;
        }
        // Picks the microphone and speaker names sent to the helper, and swaps them for two
        // cbSendFrom choices.
        string micName = b.em(-1845531507);
        string speakerName = b.em(-1845531516);
        if (cbSendFrom.Text == b.em(-1845531440) || cbSendFrom.Text == b.em(-1845531429))
        {
            micName = b.em(-1845531516); speakerName = b.em(-1845531507);
        }
        string commandPipeName = b.em(-1845531447); string statusPipeName = b.em(-1845531397);
        // The helper starts before the server pipes exist. The command pipe is created and
        // connected before the status pipe is created, so the helper has to open them in that
        // order or both awaits hang.
        Process.Start(new ProcessStartInfo { FileName = b.em(-1845533931), Arguments = commandPipeName + b.em(-1845532507) + statusPipeName, UseShellExecute = false, CreateNoWindow = true });

        // Pipes left from an earlier session are reused as they are, and no new pipe is made for
        // them.
        if (bgCommandPipe == null)
        {
            // Asynchronous, so awaiting the connection does not block the window thread while the
            // helper starts.
            bgCommandPipe = new NamedPipeServerStream(commandPipeName, PipeDirection.Out, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            await bgCommandPipe.WaitForConnectionAsync();
            bgCommandWriter = new StreamWriter(bgCommandPipe) { AutoFlush = true };
        }
        if (bgStatusPipe == null)
        {
            bgStatusPipe = new NamedPipeServerStream(statusPipeName, PipeDirection.In, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            await bgStatusPipe.WaitForConnectionAsync();
            bgStatusReader = new StreamReader(bgStatusPipe);
        }
        // The flag keeps a second reader from starting on the same StreamReader. StopServer clears
        // it with the pipes, so the next start reads the new pipe.
        if (!dataReadThreadRunning && bgStatusReader != null)
        {
            _ = Task.Run(ReadAndStoreDataFromServer);
            dataReadThreadRunning = true;
        }
        // Carries the target language before the source language, then the device names picked
        // above, the signed-in user's Conn value and the app and storage folders.
        var json = JsonConvert.SerializeObject(new SessionArgs<string, string, string, string, string, string, string, string>
            (
                b.em(-1845533951), cbDst.Text, cbSrc.Text, micName, speakerName,
                SignedInUser.Get().Conn, AppDataPaths.AppFolder, AppStorage.StoragePath
            ));

        // Sent after the reader has started, so lines the helper writes in reply are already being
        // read.
        await bgCommandWriter.WriteLineAsync(json);
        ConnectionRunning = true;
        btnStart.Text = b.em(-1845533899);
    }
    /// <summary>
    /// Mirrors StartBg for the second helper with its own pipes, flags and language boxes. Its stop
    /// branch always sets the same start text and does not check the app language.
    /// </summary>
    private async void StartSB()
    {
        if (ConnectionRunning2)
        {
            var request = JsonConvert.SerializeObject(new CommandWrapper<string>(b.em(-1845531466)));
            if (sbCommandWriter != null)
            {
                await sbCommandWriter.WriteLineAsync(request);
                await sbCommandWriter.FlushAsync();
            }

            ConnectionRunning2 = false;
            btnStart2.Text = b.em(-1845531463);
            return;
        }
        string micName = b.em(-1845531507);
        string speakerName = b.em(-1845531516);
        // The device names swap for the two cbSendFrom choices that StartBg leaves as they are, so
        // each of the four choices is swapped by exactly one of the two start methods.
        if (cbSendFrom.Text == b.em(-1845533896) || cbSendFrom.Text == b.em(-1845533917))
        {
            micName = b.em(-1845531516); speakerName = b.em(-1845531507);
        }
        string commandPipeName = b.em(-1845533871); string statusPipeName = b.em(-1845533887);
        Process.Start(new ProcessStartInfo { FileName = b.em(-1845533839), Arguments = commandPipeName + b.em(-1845532507) + statusPipeName, UseShellExecute = false, CreateNoWindow = true });

        if (sbCommandPipe == null)
        {
            sbCommandPipe = new NamedPipeServerStream(commandPipeName, PipeDirection.Out, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            await sbCommandPipe.WaitForConnectionAsync();
            sbCommandWriter = new StreamWriter(sbCommandPipe) { AutoFlush = true };
        }
        if (sbStatusPipe == null)
        {
            sbStatusPipe = new NamedPipeServerStream(statusPipeName, PipeDirection.In, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            await sbStatusPipe.WaitForConnectionAsync();
            sbStatusReader = new StreamReader(sbStatusPipe);
        }
        if (!sbThreadRunning && sbStatusReader != null)
        {
            _ = Task.Run(ReadAndStoreDataFromAssistance);
            sbThreadRunning = true;
        }
        var json = JsonConvert.SerializeObject(new SessionArgs<string, string, string, string, string, string, string, string>
            (
                b.em(-1845533951), cbDst2.Text, cbSrc2.Text, micName, speakerName,
                SignedInUser.Get().Conn, AppDataPaths.AppFolder, AppStorage.StoragePath
            ));

        await sbCommandWriter.WriteLineAsync(json);
        ConnectionRunning2 = true;
        btnStart2.Text = b.em(-1845533899);
    }
    /// <summary>
    /// The first helper is written to and torn down before the second. ConnectionRunning and
    /// ConnectionRunning2 are left as they are, so the next click on a start button takes the
    /// branch those flags choose.
    /// </summary>
    private async void StopServer()
    {
        // Built from the first session's language boxes and sent to both helpers, with the two
        // device strings in the order StartBg uses when it swaps them, and an empty last field.
        var request = JsonConvert.SerializeObject(new PartialSessionArgs<string, string, string, string, string, string>(b.em(-1845531503), cbDst.Text, cbSrc.Text,
                b.em(-1845531516), b.em(-1845531507), string.Empty));

        if (bgCommandWriter != null)
            await bgCommandWriter.WriteLineAsync(request);

        bgCommandWriter?.Dispose(); bgStatusReader?.Dispose(); bgCommandPipe?.Dispose(); bgStatusPipe?.Dispose();
        // With bgStatusReader null, the reader loop's while test fails on its next check, and the
        // cleared flag lets the next StartBg begin a fresh reader.
        bgCommandWriter = null; bgStatusReader = null; bgCommandPipe = null; bgStatusPipe = null; dataReadThreadRunning = false;

        if (sbCommandWriter != null)
            await sbCommandWriter.WriteLineAsync(request);

        sbCommandWriter?.Dispose(); sbStatusReader?.Dispose(); sbCommandPipe?.Dispose(); sbStatusPipe?.Dispose();
        sbCommandWriter = null; sbStatusReader = null; sbCommandPipe = null; sbStatusPipe = null; sbThreadRunning = false;
    }
    /// <summary>
    /// The prices are fetched once, so a price change on the server only shows after the form is
    /// opened again.
    /// </summary>
    private void Start()
    {
        Task.Run(async () =>
        {
            ApiClient tool = new ApiClient(AppDataPaths.ServerAddress(), AppDataPaths.ServerPath());
            // Detail must be JSON holding the two values passed to Post. If it is not, parsing
            // throws and the task ends before the loop starts.
            JObject jo = JObject.Parse(SignedInUser.Get().Detail);

            var reply = tool.Post(jo[b.em(-1845531135)].ToString(), jo[b.em(-1845531084)].ToString());
            // That reply field holds a JSON string, which is parsed a second time to read the
            // three prices.
            JObject jt = JObject.Parse(reply[b.em(-1845531239)].ToString());
            var firstPrice = decimal.Parse(jt[b.em(-1845531210)].ToString());
            var secondPrice = decimal.Parse(jt[b.em(-1845531217)].ToString());
            var thirdPrice = decimal.Parse(jt[b.em(-1845531199)].ToString());
            while (true)
            {
                try
                {
                    // Blocks on an empty queue until a result arrives.
                    if (statusQueue.TryTake(out var msg, Timeout.Infinite))
                    {
                        // Field 0 is the source count, field 2 the characters, field 3 the target
                        // count and field 4 the unit label. Field 1 was already checked by the
                        // reader.
                        string[] m = msg.Split(b.em(-1845531142), StringSplitOptions.None);
                        var sourceAudio = int.Parse(m[0]);
                        var characters = int.Parse(m[2]);
                        var targetAudio = int.Parse(m[3]);
                        var unit = m[4];
                        // Each count times its price: with sourceAudio 10, characters 200,
                        // targetAudio 8 and prices first 0.01, second 0.02, third 0.5, the charge
                        // is 5 + 2 + 0.16 = 7.16.
                        var deduction = (sourceAudio * thirdPrice) + (characters * firstPrice) + (targetAudio * secondPrice);

                        AddReceivedMessage(sourceAudio, characters, targetAudio, unit, deduction, 1);
                    }
                }
                catch (Exception)
                {
                    // Any parse or display error ends the loop for good, and lines queued after
                    // that are no longer taken.
                    break;
                }
            }
        });
    }
    #endregion

    #region << 操作事件 >> 
    private void btnStart2_Click(object sender, EventArgs e)
    {
        // run socket work
        StartSB();
    }
    private void btnStart_Click(object sender, EventArgs e)
    {
        // run socket work
        StartBg();
    }
    private void btnStop_Click(object sender, EventArgs e)
    {
        StopServer();
    }
    #endregion

    #region << 启动行为 >> 
    private void MainForm2_Load(object sender, EventArgs e)
    {
        // Starts the pricing loop before any helper runs, so it simply waits on the empty queue.
        Start();
    }
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Tells both helpers to stop and releases the pipes when the window closes.
        StopServer();
    }
    #endregion

    #region << 界面显示 >> 
    private void InitializeUI()
    {
        // The first two choices swap the devices in StartBg, the last two in StartSB.
        cbSendFrom.Items.AddRange(new object[] { b.em(-1845531440), b.em(-1845531429), b.em(-1845533896), b.em(-1845533917) });
        cbSendFrom.SelectedIndex = 0;
        foreach (var box in new[] { cbSrc, cbDst, cbSrc2, cbDst2 })
            box.Items.AddRange(new object[] { "zh", "en" });
        // Each session translates the other way round: the first from zh to en, the second back.
        cbSrc.SelectedIndex = 0; cbDst.SelectedIndex = 1;
        cbSrc2.SelectedIndex = 1; cbDst2.SelectedIndex = 0;
    }
    /// <summary>
    /// Gives both start buttons their start text, chosen the way StartBg's stop branch does.
    /// </summary>
    private void LoadLanguage()
    {
        btnStart.Text = btnStart2.Text = Settings.Default.AppLanguage == b.em(-1845531516) ? b.em(-1845531463) : b.em(-1845531476);
    }
    private void InitializeAudio()
    {
        waveIn = new WaveInEvent();
        waveOut = new WaveOutEvent();
    }
    /// <summary>
    /// Called from Start's pool thread, so the status label is set on the window's thread.
    /// </summary>
    private void AddReceivedMessage(int first, int second, int third, string label, decimal deduction, int count)
    {
        // Invoke holds the pricing loop until the window thread has set the label. The label shows
        // the three counts, the unit and the charge separated by spaces, and count is not shown.
        Invoke(new Action(() => toolStripStatusLabel1.Text = string.Join(" ", first, second, third, label, deduction)));
    }
    #endregion
}

#region << 私有实体 >> 
public sealed class ClientSession
{
    string url;
    ReservedSlot fetcher;
    string video_id;
}
#endregion

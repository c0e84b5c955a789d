/*
 * Tests drive MainForm2 through its private fields and methods, found by name with reflection, so
 * a renamed field fails only at run time. Pipes are swapped for MemoryStreams, so each line the
 * form writes can be compared as text. Clicks are made with PerformClick, and WaitFor pumps
 * messages until the async handlers have finished.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// MainForm2's jobs, reached through its private members as the window itself joins them.
/// </summary>
public class MainForm2Tests
{
    /// <summary>
    /// The caption both start buttons are expected to show when no session is running.
    /// </summary>
    private static readonly string StartText = b.em(-1845531476);

    private static T Get<T>(MainForm2 form, string name)
    {
        // GetField returns null for a name MainForm2 does not declare, so a misspelt name throws
        // NullReferenceException here rather than failing an assertion.
        return (T)typeof(MainForm2).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    private static void Set(MainForm2 form, string name, object value)
    {
        typeof(MainForm2).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
    }

    /// <summary>
    /// Pumps the window's messages until the condition holds, so async handlers can finish.
    /// </summary>
    private static void WaitFor(Func<bool> condition)
    {
        // The wait is capped at 200 rounds of 10 ms, about 2 s. It returns quietly when the
        // condition never holds, and the assertion after it reports the failure.
        for (int i = 0; i < 200 && !condition(); i++)
        {
            // The test thread is the form's UI thread, so without DoEvents the continuations of an
            // awaiting click handler would never run.
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void WindowOpensWithBoxesFilledAndButtonsLabelled()
    {
        using (var form = new MainForm2())
        {
            // Show raises Load, and Load fills the combo boxes, so the item checks below need it.
            form.Show();
            var sendFrom = Get<ComboBox>(form, "cbSendFrom");
            Assert.Equal(new[] { b.em(-1845531440), b.em(-1845531429), b.em(-1845533896), b.em(-1845533917) }, sendFrom.Items.Cast<string>());
            Assert.Equal(0, sendFrom.SelectedIndex);
            foreach (var name in new[] { "cbSrc", "cbDst", "cbSrc2", "cbDst2" })
            {
                var box = Get<ComboBox>(form, name);
                Assert.Equal(new[] { "zh", "en" }, box.Items.Cast<string>());
                Assert.NotEqual(-1, box.SelectedIndex);
            }
            Assert.Equal(StartText, Get<Button>(form, "btnStart").Text);
            Assert.Equal(StartText, Get<Button>(form, "btnStart2").Text);
        }
    }

    [Fact]
    public void StartClickedWhileRunningSendsStopAndResetsTheButton()
    {
        using (var form = new MainForm2())
        {
            form.Show();
            var pipe = new MemoryStream();
            // The form is marked as running and the button is given another caption, so the click
            // takes the stop path; the writer over a MemoryStream records the line it sends.
            Set(form, "ConnectionRunning", true);
            Set(form, "bgCommandWriter", new StreamWriter(pipe));
            var button = Get<Button>(form, "btnStart");
            button.Text = b.em(-1845533899);

            button.PerformClick();
            WaitFor(() => !Get<bool>(form, "ConnectionRunning"));

            Assert.False(Get<bool>(form, "ConnectionRunning"));
            // new StreamWriter(stream) writes UTF-8 with no byte-order mark, so decoding the
            // buffer gives exactly the JSON line.
            Assert.Equal("{\"cmd\":\"" + b.em(-1845531466) + "\"}" + Environment.NewLine, Encoding.UTF8.GetString(pipe.ToArray()));
            Assert.Equal(StartText, button.Text);
        }
    }

    [Fact]
    public void ReaderQueuesOnlyLinesWhoseCheckCodeMatches()
    {
        using (var form = new MainForm2())
        {
            string separator = b.em(-1845531142);
            // good has 05 both as its second field and inside its seventh. wrongCode differs only
            // in that part of the seventh field, and tooShort has no seventh field. Wrong lines
            // come before and after good, so both sides of the accepted line are checked.
            string good = string.Join(separator, "3", "05", "4", "1", "label", "2", "abcde05xyz");
            string wrongCode = string.Join(separator, "3", "05", "4", "1", "label", "2", "abcde99xyz");
            string tooShort = string.Join(separator, "3", "05", "4", "1", "label", "2");
            var lines = string.Join("\n", wrongCode, tooShort, good, wrongCode) + "\n";
            Set(form, "bgStatusReader", new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(lines))));
            var read = typeof(MainForm2).GetMethod("ReadAndStoreDataFromServer", BindingFlags.Instance | BindingFlags.NonPublic);

            // Task.Run unwraps the Task that the async method returns, so the 5 s wait covers the
            // whole read until the end of the stream.
            Assert.True(Task.Run(() => (Task)read.Invoke(form, null)).Wait(5000), "the reader did not end at the end of the stream");
            Assert.Equal(new[] { good }, Get<BlockingCollection<string>>(form, "statusQueue").ToArray());
        }
    }

    [Fact]
    public void StopSendsTheStopRequestToBothHelpersAndClearsEveryPipe()
    {
        using (var form = new MainForm2())
        {
            form.Show();
            var first = new MemoryStream();
            var second = new MemoryStream();
            Set(form, "bgCommandWriter", new StreamWriter(first));
            Set(form, "sbCommandWriter", new StreamWriter(second));
            Set(form, "bgStatusReader", new StreamReader(new MemoryStream()));
            Set(form, "sbStatusReader", new StreamReader(new MemoryStream()));
            // Both reader flags start out true, so the test can see the stop clear them.
            Set(form, "dataReadThreadRunning", true);
            Set(form, "sbThreadRunning", true);
            var pipes = new[] { "bgCommandWriter", "bgStatusReader", "bgCommandPipe", "bgStatusPipe", "sbCommandWriter", "sbStatusReader", "sbCommandPipe", "sbStatusPipe" };

            Get<Button>(form, "btnStop").PerformClick();
            // All eight pipe fields must become null, the four readers and writers set above and
            // the four pipes that were never set.
            WaitFor(() => pipes.All(name => Get<object>(form, name) == null));

            // The comparison is done on text, so the property order and the compact
            // Formatting.None output must match what the form serializes.
            var expected = new JObject
            {
                ["cmd"] = b.em(-1845531503), ["TargetLang"] = "en", ["SourceLang"] = "zh",
                ["MicName"] = b.em(-1845531516), ["SpeakerName"] = b.em(-1845531507), ["Conn"] = string.Empty,
            }.ToString(Formatting.None) + Environment.NewLine;
            Assert.Equal(expected, Encoding.UTF8.GetString(first.ToArray()));
            Assert.Equal(expected, Encoding.UTF8.GetString(second.ToArray()));
            Assert.All(pipes, name => Assert.Null(Get<object>(form, name)));
            // The next start must start a reader on its new pipe.
            Assert.False(Get<bool>(form, "dataReadThreadRunning"));
            Assert.False(Get<bool>(form, "sbThreadRunning"));
        }
    }
}

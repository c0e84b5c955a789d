using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The helper's playback loop, as its constructor starts it. The constructor itself needs Windows'
/// winmm, so the client is made without it and given the fields the loop reads.
/// </summary>
public class PlaybackLoopTests
{
    private static void Set(object client, string name, object value)
    {
        typeof(SpeechTranslationClient).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(client, value);
    }

    [Fact]
    public void LoopHandsBackToItsCallerAndOutlivesTheSession()
    {
        var client = (SpeechTranslationClient)RuntimeHelpers.GetUninitializedObject(typeof(SpeechTranslationClient));
        var queue = new BlockingCollection<MemoryStream>();
        var lifetime = new CancellationTokenSource();
        Set(client, "playbackQueue", queue);
        Set(client, "cancellationSource", lifetime);
        var loop = typeof(SpeechTranslationClient).GetMethod("PlaybackLoopAsync", BindingFlags.Instance | BindingFlags.NonPublic);

        // The constructor calls the loop without await, so with nothing queued it must hand back.
        Assert.True(Task.Run(() => { loop.Invoke(client, null); }).Wait(5000), "the playback loop kept its caller");

        // A finished session leaves what it queued to be played.
        client.stopRequested = true;
        queue.Add(new MemoryStream());
        for (int i = 0; i < 100 && queue.Count > 0; i++)
            Thread.Sleep(20);
        lifetime.Cancel();
        Assert.Empty(queue);
    }
}

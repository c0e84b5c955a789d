/*
 * Opens a write-only file stream when constructed, appending by default or truncating when append
 * is false, with other readers allowed while it is open; Dispose closes it.
 */
using System;
using System.IO;

public sealed class BufferedFileWriter : IDisposable
{
    private readonly FileStream stream;
    private readonly bool disposed;

    public BufferedFileWriter(string path, bool append = true)
    {
        stream = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read, 4096, FileOptions.SequentialScan);
        disposed = false;
    }

    public void Dispose()
    {
        stream?.Dispose();
    }
}

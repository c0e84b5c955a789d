/*
 * Opens a write-only log file, either appending or truncating it depending on the flag, and closes
 * the stream in Dispose.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public sealed class LogFileWriter : IDisposable
{
    private readonly FileStream stream;

    private readonly bool disposed;

    public LogFileWriter(string path, bool append = true)
    {
        // FileShare.Read lets other readers open the file while it is held; Append also creates
        // the file when it is missing.
        stream = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read, 4096, FileOptions.SequentialScan);
        disposed = false;
    }

    public void Dispose()
    {
        stream?.Dispose();
    }
}

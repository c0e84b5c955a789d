/*
 * Carries one recognition progress report as event data: a translation segment, a total byte count
 * and a percentage, each stored in a field behind a settable property.
 */
using System;

public sealed partial class RecognitionProgressEventArgs : EventArgs
{
    private TranslationRecord segment;
    private long bytesProcessed;
    private long totalBytes;
    private double progress;
    private TimeSpan elapsed;

    public TranslationRecord Segment
    {
        get { return segment; }
        set { segment = value; }
    }

    public long TotalBytes
    {
        get { return totalBytes; }
        set { totalBytes = value; }
    }

    /// <summary>
    /// Percent is backed by the progress field and enforces no range, so the setter decides its
    /// scale.
    /// </summary>
    public double Percent
    {
        get { return progress; }
        set { progress = value; }
    }
}

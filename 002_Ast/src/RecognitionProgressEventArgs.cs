using System;

public sealed partial class RecognitionProgressEventArgs : EventArgs
{
    private RecognitionSegment segment;
    private long bytesProcessed;
    private long totalBytes;
    private double progress;
    private TimeSpan elapsed;
}

using Data.Speech.Understanding;

/// <summary>
/// Builds the corpus sent with a session's request; with nothing added, its context is empty.
/// </summary>
public sealed class CorpusBuilder
{
    public Corpus Build()
    {
        return new Corpus { Context = string.Empty };
    }
}

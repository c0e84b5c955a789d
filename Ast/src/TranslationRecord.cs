/// <summary>
/// Holds source text, translated text and a timestamp kept as a string.
/// </summary>
public sealed class TranslationRecord
{
    private string sourceText;
    private string translatedText;
    private string timestamp;
}

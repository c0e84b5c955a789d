/// <summary>
/// Holds seven private string settings for paths, languages and audio device names, with no members
/// that read or set them.
/// </summary>
public sealed class AppConfiguration
{
    private string appPath;
    private string dataDirectory;
    private string logDirectory;
    private string sourceLanguage;
    private string targetLanguage;
    private string microphoneName;
    private string speakerName;
}

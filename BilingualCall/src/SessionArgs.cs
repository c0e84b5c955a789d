/// <summary>
/// The JSON lines sent to the helper over its command pipe. The property names are the ones the
/// helper reads into ConsoleHost.CommandMessage.
/// </summary>
public sealed class CommandWrapper<T>
{
    public CommandWrapper(T cmd)
    {
        this.cmd = cmd;
    }

    public T cmd { get; }
}

/// <summary>
/// The first six fields of SessionArgs, for requests that carry no paths.
/// </summary>
public class PartialSessionArgs<T1, T2, T3, T4, T5, T6>
{
    public PartialSessionArgs(T1 cmd, T2 targetLang, T3 sourceLang, T4 micName, T5 speakerName, T6 conn)
    {
        this.cmd = cmd;
        TargetLang = targetLang;
        SourceLang = sourceLang;
        MicName = micName;
        SpeakerName = speakerName;
        Conn = conn;
    }

    public T1 cmd { get; }

    public T2 TargetLang { get; }

    public T3 SourceLang { get; }

    public T4 MicName { get; }

    public T5 SpeakerName { get; }

    public T6 Conn { get; }
}

public sealed class SessionArgs<T1, T2, T3, T4, T5, T6, T7, T8> : PartialSessionArgs<T1, T2, T3, T4, T5, T6>
{
    public SessionArgs(T1 cmd, T2 targetLang, T3 sourceLang, T4 micName, T5 speakerName, T6 conn, T7 appPath, T8 databaseDir)
        : base(cmd, targetLang, sourceLang, micName, speakerName, conn)
    {
        app_path = appPath;
        databasedir = databaseDir;
    }

    public T7 app_path { get; }

    public T8 databasedir { get; }
}

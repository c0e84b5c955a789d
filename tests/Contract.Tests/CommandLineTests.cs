/*
 * Serializes the front end's argument objects with Newtonsoft and reads the JSON back as
 * ConsoleHost.CommandMessage. A property renamed on either side then shows up as a missing or
 * wrong value.
 */
using Newtonsoft.Json;
using Xunit;

/// <summary>
/// The lines the front end sends, read the way the helper reads them.
/// </summary>
public class CommandLineTests
{
    private static ConsoleHost.CommandMessage Read(object sent)
    {
        return JsonConvert.DeserializeObject<ConsoleHost.CommandMessage>(JsonConvert.SerializeObject(sent));
    }

    [Fact]
    public void SessionArgsAndCommandWrapperReadIntoCommandMessage()
    {
        var message = Read(new SessionArgs<string, string, string, string, string, string, string, string>("start", "en", "zh", "mic", "speaker", "conn", "app", "db"));

        Assert.Equal("start", message.cmd);
        Assert.Equal("en", message.TargetLang);
        Assert.Equal("zh", message.SourceLang);
        Assert.Equal("mic", message.MicName);
        Assert.Equal("speaker", message.SpeakerName);
        Assert.Equal("conn", message.Conn);
        Assert.Equal("app", message.app_path);
        Assert.Equal("db", message.databasedir);
        // A CommandWrapper carries only cmd; the other CommandMessage fields are left at their
        // defaults.
        Assert.Equal("stop", Read(new CommandWrapper<string>("stop")).cmd);
    }
}

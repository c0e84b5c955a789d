// Stand-in for the ReaLTaiizor control library, which is not served here: only the types that the
// front end declares, with no members.
namespace ReaLTaiizor.Controls
{
    public class BigLabel { }

    public class ParrotExtendedFileSystemWatcher { }
}

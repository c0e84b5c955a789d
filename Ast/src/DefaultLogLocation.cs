/// <summary>
/// Holds a default log directory taken from the string table, and it is assignable.
/// </summary>
public static class DefaultLogLocation
{
    public static string Location = StringTable.Get(88661950);
}

/// <summary>
/// Holds a default data directory taken from the string table, and it is assignable.
/// </summary>
public static class DefaultDataLocation
{
    public static string Location = StringTable.Get(88661953);
}

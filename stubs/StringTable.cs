// Stand-in for the helper's hidden string table, the same as the front end's b.em: it decodes
// nothing and gives each id back as its decimal text, a placeholder in place of the hidden string.
using System.Globalization;

public static class StringTable
{
    public static string Get(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}

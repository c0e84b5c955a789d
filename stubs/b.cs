// Stand-in for the code's hidden string table: it decodes nothing and gives each id back as its
// decimal text, a placeholder in place of the hidden string.
using System.Globalization;

public static class b
{
    public static string em(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}

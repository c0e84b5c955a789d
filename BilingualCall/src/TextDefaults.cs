/// <summary>
/// Holds one static, writable default text string, assigned when the type initializes.
/// </summary>
public static class TextDefaults
{
    public static string DefaultText = b.em(-1845532691);
}

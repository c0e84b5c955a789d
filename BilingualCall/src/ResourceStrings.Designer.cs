[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCode]
internal sealed class ResourceStrings
{
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;
    internal ResourceStrings() { }

    /// <summary>
    /// Stand-in for a hidden resource string: a placeholder made from its name, no resource text.
    /// </summary>
    internal static string rz()
    {
        return nameof(rz);
    }
}

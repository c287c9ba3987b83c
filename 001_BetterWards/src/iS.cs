internal sealed class iS
{
    internal static iS Pn;

    /// <summary>
    /// Stands for a string that the code hides: returns a placeholder made from its id.
    /// </summary>
    internal static string yG(int id, iS self)
    {
        return "[" + id + "]";
    }
}

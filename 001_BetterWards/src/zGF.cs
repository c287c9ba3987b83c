internal sealed class zGF
{
    /// <summary>
    /// Static field of the class's own type. It is the last argument of the second check in the
    /// terrain prefix.
    /// </summary>
    internal static zGF NGU;
}

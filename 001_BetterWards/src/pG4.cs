/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class pG4
{
    internal static pG4 PGr;
}

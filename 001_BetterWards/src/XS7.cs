/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class XS7
{
    internal static XS7 eSw;
}

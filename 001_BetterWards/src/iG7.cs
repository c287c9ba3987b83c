/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class iG7
{
    internal static iG7 UGw;
}

/// <summary>
/// A sealed class whose only members are two static fields of its own type.
/// </summary>
internal sealed class XG6
{
    internal static XG6 HGN;

    internal static XG6 ISs;
}

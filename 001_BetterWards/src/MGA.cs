/// <summary>
/// A sealed class whose only members are two static fields of its own type.
/// </summary>
internal sealed class MGA
{
    internal static MGA cGp;

    internal static MGA Dng;
}

/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class dS3
{
    internal static dS3 OSe;
}

/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class kS9
{
    internal static kS9 PSk;
}

/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class AG1
{
    internal static AG1 QGx;
}

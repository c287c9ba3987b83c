/// <summary>
/// A sealed class whose only member is one static field of its own type.
/// </summary>
internal sealed class MG3
{
    internal static MG3 nGe;
}

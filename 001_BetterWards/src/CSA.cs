/// <summary>
/// A sealed class whose only members are two static fields of its own type.
/// </summary>
internal sealed class CSA
{
    internal static CSA kSp;

    internal static CSA vS2;
}

internal sealed class MGA
{
    /// <summary>
    /// Static field of the class's own type. It is passed to MGA.yG when the prefix checks the
    /// local player.
    /// </summary>
    internal static MGA cGp;

    internal static MGA Dng;

    internal static UnityEngine.Transform yG(Player player, MGA self)
    {
        return player.transform;
    }
}

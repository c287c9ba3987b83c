internal sealed class jGK
{
    /// <summary>
    /// Static field of the class's own type. It is the last argument of the first check in the
    /// terrain prefix.
    /// </summary>
    internal static jGK TGb;

    internal static bool yG(UnityEngine.Vector3 position, bool flash, jGK self)
    {
        return PrivateArea.CheckInPrivateArea(position, flash);
    }
}

internal sealed class oG5
{
    /// <summary>
    /// Static field of the class's own type. It is passed to oG5.yG in both checks of the terrain
    /// prefix.
    /// </summary>
    internal static oG5 cGW;

    internal static UnityEngine.Vector3 yG(UnityEngine.Transform transform, oG5 self)
    {
        return transform.position;
    }
}

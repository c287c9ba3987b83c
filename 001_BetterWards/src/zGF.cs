/// <summary>
/// yG returns true at the first PrivateArea in m_allAreas that is enabled, holds the position
/// within radius and permits the player. If none does, it returns false.
/// </summary>
internal sealed class zGF
{
    internal static zGF NGU;

    internal static bool yG(long playerID, UnityEngine.Vector3 position, float radius, bool flash, zGF self)
    {
        foreach (PrivateArea area in PrivateArea.m_allAreas)
        {
            if (area.IsEnabled() && area.IsInside(position, radius) && area.IsPermitted(playerID))
            {
                return true;
            }
        }
        return false;
    }
}

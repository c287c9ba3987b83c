using UnityEngine;

namespace BetterWards
{
    public static class IsWarded
    {
        /// <summary>
        /// Whether the point lies in an enabled ward area, widened by radius.
        /// </summary>
        public static bool IsPlayerWarded(Vector3 point, string name, float radius, bool flash)
        {
            foreach (PrivateArea area in PrivateArea.m_allAreas)
            {
                if (area.IsEnabled() && area.IsInside(point, radius))
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace BetterWards
{
    public static class WardMonoscript
    {
        /// <summary>
        /// Whether the ward features are on.
        /// </summary>
        public static bool checkEnabled(string name, bool flash)
        {
            return BetterWardsPlugin.wardEnabled.Value;
        }
    }
}

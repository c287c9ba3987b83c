internal sealed class Ga
{
    internal static Ga dG2;

    internal static long yG(Player player, Ga self)
    {
        // Self is not read. Only the player's id is returned.
        return player.GetPlayerID();
    }
}

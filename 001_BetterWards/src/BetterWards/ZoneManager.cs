/*
 * Creates one GameObject named piece_ward, with a Piece, when the class is first used.
 */
using UnityEngine;

namespace BetterWards
{
    public static class ZoneManager
    {
        public static readonly GameObject WARD_PIECE = new GameObject("piece_ward").AddComponent<Piece>().gameObject;
    }
}

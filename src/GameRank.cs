/*
 * Serializable pairing of a rank level number with its icon sprite.
 */
using UnityEngine;
[System.Serializable]
public class GameRank
{
    public int level;
    public Sprite rankIco;
}

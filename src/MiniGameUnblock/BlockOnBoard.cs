/*
 * Serialized entry naming a block prefab and its anchored position on the board.
 */
using UnityEngine;

namespace MiniGameUnblock
{
    [System.Serializable]
    public struct BlockOnBoard
    {
        public string prefabName;
        public Vector2 onBoardPosition;
    }
}

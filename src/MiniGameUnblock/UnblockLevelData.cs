using System.Collections.Generic;
using UnityEngine;

namespace MiniGameUnblock
{
    /// <summary>
    /// One sliding-block level asset, read by UnblockBoard.LoadLevel.
    /// </summary>
    [CreateAssetMenu(fileName = "UnblockLevelData", menuName = "Unblock/Unblock Level Data")]
    public class UnblockLevelData : ScriptableObject
    {
        public int unitSize;
        public Vector2Int boardSize;
        public Vector2 boardScale;
        public Vector2Int exitCoords;
        public CurrentExitPosition exitPosition;

        /// <summary>
        /// Taken flag per cell, indexed row times boardSize.x plus column; length needs to be at
        /// least boardSize.x times boardSize.y.
        /// </summary>
        public bool[] takenPositions;

        public List<BlockOnBoard> blocksOnBoard;
    }
}

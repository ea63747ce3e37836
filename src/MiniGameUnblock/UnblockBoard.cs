/*
 * Loads an Unblock level and keeps the board's cell occupancy. LoadLevel clears the old children,
 * copies the level settings, unpacks the flat taken flags into a 2D grid, sizes the board and its
 * parent background, instantiates each block from Resources with BlockMovement attached, and
 * places an exit marker on the chosen side. Afterwards, BlockMovement queries the grid through
 * CheckTakenBoardPosition and updates it through BoardPosition as blocks are picked up and
 * dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MiniGameUnblock
{
    public class UnblockBoard : MonoBehaviour
    {
        int unitSize;
        Vector2Int boardSize;
        Vector2 boardScale;
        Vector2Int exitCoords;
        CurrentExitPosition exitPosition;

        public float boardBgSizeFactor = 1f;

        /// <summary>
        /// Occupancy grid indexed [column, row]; blocks clear their cells when picked up and set
        /// them when dropped.
        /// </summary>
        bool[,] takenPositions;

        GameObject clone, prefab;
        Transform mainBlock;

        public UnityEvent boardSolved = new UnityEvent();

        public void LoadLevel(UnblockLevelData level)
        {
            // Clears the previous level's blocks and exit marker.
            foreach(Transform t in transform)
            {
                Destroy(t.gameObject);
            }

            unitSize = level.unitSize;
            boardSize = level.boardSize;
            boardScale = level.boardScale;
            exitCoords = level.exitCoords;

            takenPositions = new bool[boardSize.x, boardSize.y];

            // Unpacks row-major flags: on a board 6 wide, entry 8 lands in column 2, row 1.
            for (int i = 0; i < boardSize.y; ++i)
            {
                for (int j = 0; j < boardSize.x; ++j)
                {
                    // Level data is read as row-major with row length boardSize.x.
                    takenPositions[j, i] = level.takenPositions[i * boardSize.x + j];
                }
            }

            // The board spans unitSize per cell, and the parent background is scaled by
            // boardBgSizeFactor: 6 by 6 cells at 100 with a factor of 1.1 give 660 by 660.
            GetComponent<RectTransform>().sizeDelta = new Vector2(boardSize.x * unitSize, boardSize.y * unitSize);
            transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(boardSize.x * unitSize * boardBgSizeFactor, boardSize.y * unitSize * boardBgSizeFactor);
            transform.parent.GetComponent<RectTransform>().localScale = new Vector3(boardScale.x, boardScale.y, 1);

            for (int i = 0; i < level.blocksOnBoard.Count; ++i)
            {
                // Prefabs are loaded by name from Resources; a name containing MainBlock marks the
                // block tracked as mainBlock.
                prefab = Resources.Load("MiniGameUnblock/UnblockBlocks/" + level.blocksOnBoard[i].prefabName) as GameObject;
                clone = Instantiate(prefab, transform);
                clone.GetComponent<RectTransform>().anchoredPosition = level.blocksOnBoard[i].onBoardPosition;
                clone.transform.localScale = Vector3.one;
                // The Awake of the added component runs at once and reads this board's unit size,
                // which is already set above.
                clone.AddComponent<BlockMovement>();

                if (level.blocksOnBoard[i].prefabName.Contains("MainBlock")) mainBlock = clone.transform;
            }

            InstantiateExitMarker(level.exitPosition);
        }

        private void InstantiateExitMarker(CurrentExitPosition currentExitPosition)
        {
            prefab = Resources.Load("MiniGameUnblock/ExitMarker", typeof(GameObject)) as GameObject;

            clone = Instantiate(prefab, transform);
            // First sibling, so it is drawn beneath the blocks.
            clone.transform.SetAsFirstSibling();

            RectTransform rect = clone.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(unitSize, unitSize);

            // Each side turns the marker outward and places it at the exit cell on that edge;
            // Right is the unrotated case, at x = boardSize.x * unitSize.
            switch (currentExitPosition)
            {
                case CurrentExitPosition.Top:
                    rect.rotation = Quaternion.Euler(0, 0, 90f);
                    rect.localScale = new Vector3(1, -1, 1);
                    rect.anchoredPosition = new Vector2(exitCoords.x * unitSize, boardSize.y * unitSize);
                    break;
                case CurrentExitPosition.Bottom:
                    rect.rotation = Quaternion.Euler(0, 0, -90f);
                    rect.localScale = new Vector3(1, 1, 1);
                    rect.anchoredPosition = new Vector2(exitCoords.x * unitSize, 0);
                    break;
                case CurrentExitPosition.Left:
                    rect.rotation = Quaternion.Euler(0, 0, 180f);
                    rect.localScale = new Vector3(1, -1, 1);
                    rect.anchoredPosition = new Vector2(0, exitCoords.y * unitSize);
                    break;
                case CurrentExitPosition.Right:
                    rect.rotation = Quaternion.Euler(0, 0, 0);
                    rect.localScale = new Vector3(1, 1, 1);
                    rect.anchoredPosition = new Vector2(boardSize.x * unitSize, exitCoords.y * unitSize);
                    break;
            }

            exitPosition = currentExitPosition;

            Resources.UnloadUnusedAssets();
        }

        public bool CheckTakenBoardPosition(int x, int y) 
        {
            // Off-board cells report as taken, so the scans in BlockMovement stop at the edges.
            if(x < 0 || x >= takenPositions.GetLength(0) || y < 0 || y >= takenPositions.GetLength(1))
            {
                return true;
            }

            return takenPositions[x, y];
        }

        public void BoardPosition(int x, int y, bool state)
        {
            // Writes outside the grid are ignored.
            if(x >= 0 && x < takenPositions.GetLength(0) && y >= 0 && y < takenPositions.GetLength(1))
            {
                takenPositions[x, y] = state;
            }
        }

        //getters
        public int UnitSize { get { return unitSize; } }
        public Vector2Int ExitCoords { get { return exitCoords; } }
        public Transform MainBlock { get { return mainBlock; } }
        public CurrentExitPosition ExitPosition { get { return exitPosition; } }
    }
}

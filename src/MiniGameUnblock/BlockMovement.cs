/*
 * Drag handling for a sliding block in the Unblock puzzle, working against the occupancy grid in
 * UnblockBoard. On pointer down, the block counts the free cells in each direction and releases
 * its own cells. A drag moves it along one axis (wide blocks horizontally, tall ones vertically,
 * square ones along the axis of the first drag motion) and clamps it to the counted range. On
 * release or tap, it snaps to the nearest cell, claims the cells there and, if it is the MainBlock
 * at the exit coordinates, invokes the board's boardSolved event. The rePositioned flag tracks
 * whether its cells are currently claimed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace MiniGameUnblock
{
    public class BlockMovement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerClickHandler
    {
        /// <summary>
        /// Private event, filled in Start with the movement handler that matches the block's shape;
        /// OnDrag fires it.
        /// </summary>
        UnityEvent OnDragEvent = new UnityEvent();
        public UnityEvent OnBeginDragEvent = new UnityEvent();
        public UnityEvent OnEndDragEvent = new UnityEvent();

        private bool unrestrictedHorizontal = false;
        private Vector3 targetMovePosition;
        private Vector3 offset;

        private Vector2 pointerDownPosition;
        private Vector2 unrestrictedDirection;

        private float leftoverX;
        private float leftoverY;
        private RectTransform rectTransform;

        /// <summary>
        /// World z given to dragged positions: the canvas plane distance plus the camera's z.
        /// </summary>
        private float boardDistanceZ; 
        /// <summary>
        /// Anchored position at pointer down; clamping measures the free range from here.
        /// </summary>
        private Vector2 startAnchoredPosition;

        /// <summary>
        /// Free cells in each direction, counted by AvailablePositions at pointer down.
        /// </summary>
        private int fields_left, fields_right, fields_top, fields_bottom;

        /// <summary>
        /// True while this block's cells are marked taken in the board grid; snapping is skipped
        /// while it is set.
        /// </summary>
        private bool rePositioned;

        int blockHeight, blockWidth;

        UnblockBoard board = null;
    
        void Awake()
        {
            board = GetComponentInParent<UnblockBoard>();
            rectTransform = GetComponent<RectTransform>();
            boardDistanceZ = GameObject.Find("Canvas").GetComponent<Canvas>().planeDistance + Camera.main.transform.position.z;

            // Size in cells: a sizeDelta of 200 by 100 with a UnitSize of 100 gives a width of 2
            // and a height of 1.
            blockWidth = (int)(rectTransform.sizeDelta.x / board.UnitSize);
            blockHeight = (int)(rectTransform.sizeDelta.y / board.UnitSize);
        }

        void Start()
        {
            // Claims the block's starting cells in the board grid.
            RePosition(true);

            // Sizes within one unit of each other count as square and can move either way; wider
            // blocks slide horizontally and taller ones vertically.
            if(Mathf.Abs(rectTransform.sizeDelta.x - rectTransform.sizeDelta.y) < 1)
            {
                OnDragEvent.AddListener(UnrestrictedBlockMovement);
            }
            else if(rectTransform.sizeDelta.x > rectTransform.sizeDelta.y)
            {
                OnDragEvent.AddListener(HorizontalBlockMovement);
            }
            else
            {
                OnDragEvent.AddListener(VerticalBlockMovement);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            pointerDownPosition = eventData.position;
            startAnchoredPosition = rectTransform.anchoredPosition;

            // Free space is counted first, and then the block's own cells are released so it can
            // leave them; the scans start outside the block, so its own cells do not affect them.
            AvailablePositions();
            RePosition(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A tap without a drag still claims again the cells released at pointer down.
            SnapToNearestPoint();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // For a square block, the larger drag component picks the axis: a delta of (30, -10)
            // moves it horizontally.
            unrestrictedDirection = eventData.position - pointerDownPosition;
            // The offset keeps the grab point under the pointer instead of jumping the block's
            // pivot to it.
            offset = transform.position - Camera.main.ScreenToWorldPoint(eventData.position);

            if(Mathf.Abs(unrestrictedDirection.x) > Mathf.Abs(unrestrictedDirection.y))
            {
                unrestrictedHorizontal = true;
            }
            else
            {
                unrestrictedHorizontal = false;
            }

            OnBeginDragEvent.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            targetMovePosition = Camera.main.ScreenToWorldPoint(eventData.position) + offset; 
            targetMovePosition.z = boardDistanceZ;

            OnDragEvent.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            SnapToNearestPoint();
            OnEndDragEvent.Invoke();
        }

        private void SnapToNearestPoint()
        {
            // When the cells are already claimed there is nothing to do, so a repeated snap has no
            // effect.
            if(rePositioned)
            {
                return;
            }

            // Remainder within the current cell after truncating to int: with a UnitSize of 100, x
            // 237.6 gives 37 and rounds down to 200, while 268 gives 68 and rounds up to 300.
            leftoverX = (int)rectTransform.anchoredPosition.x % board.UnitSize;
            leftoverY = (int)rectTransform.anchoredPosition.y % board.UnitSize;

            if (leftoverX < board.UnitSize * 0.5f)
            {
                rectTransform.anchoredPosition = new Vector2((int)(rectTransform.anchoredPosition.x - leftoverX), (int)(rectTransform.anchoredPosition.y));
            }
            else
            {
                rectTransform.anchoredPosition = new Vector2((int)(rectTransform.anchoredPosition.x + board.UnitSize - leftoverX), (int)(rectTransform.anchoredPosition.y));
            }

            if (leftoverY < board.UnitSize * 0.5f)
            {
                rectTransform.anchoredPosition = new Vector2((int)(rectTransform.anchoredPosition.x), (int)(rectTransform.anchoredPosition.y - leftoverY));
            }
            else
            {
                rectTransform.anchoredPosition = new Vector2((int)(rectTransform.anchoredPosition.x), (int)(rectTransform.anchoredPosition.y + board.UnitSize - leftoverY));
            }

            // Claims the cells at the snapped position and sets rePositioned.
            RePosition(true);

            // The board is solved when the block whose name contains MainBlock sits with its cell
            // coordinates equal to the board's exit coordinates.
            if(name.Contains("MainBlock"))
            {
                if ((int)(rectTransform.anchoredPosition.x / board.UnitSize) == board.ExitCoords.x)
                {
                    if ((int)(rectTransform.anchoredPosition.y / board.UnitSize) == board.ExitCoords.y)
                    {
                        board.boardSolved.Invoke();
                    }
                }
            }
        }

        private void HorizontalBlockMovement()
        {
            // Keeps the current y so that only x follows the pointer; the anchored x is then
            // clamped to the free range.
            targetMovePosition.y = transform.position.y;
            transform.position = targetMovePosition;

            ClampHorizontalMovement();
        }

        private void VerticalBlockMovement()
        {
            targetMovePosition.x = transform.position.x;
            transform.position = targetMovePosition;

            ClampVerticalMovement();
        }

        private void UnrestrictedBlockMovement()
        {
            if (unrestrictedHorizontal)
            {
                HorizontalBlockMovement();
            }
            else
            {
                VerticalBlockMovement();
            }
        }

        /// <summary>
        /// Scans outward line by line until LineTaken reports a taken or off-board cell. Left and
        /// bottom scan from just before the block's origin, right and top from just past its far
        /// edge; each line spans the block's whole side.
        /// </summary>
        private void AvailablePositions()
        {
            // Cell coordinates come from integer division: an anchored x of 250 with a UnitSize of
            // 100 gives column 2. Each scan ends because off-board cells count as taken.
            int x = (int)rectTransform.anchoredPosition.x / board.UnitSize;
            int y = (int)rectTransform.anchoredPosition.y / board.UnitSize;

            fields_left = 0;
            --x;

            while(!LineTaken(x, y, true))
            {
                ++fields_left;
                --x;
            }

            x = (int)rectTransform.anchoredPosition.x / board.UnitSize;
            y = (int)rectTransform.anchoredPosition.y / board.UnitSize;

            fields_bottom = 0;
            --y;

            while (!LineTaken(x, y, false))
            {
                ++fields_bottom;
                --y;
            }

            x = (int)rectTransform.anchoredPosition.x / board.UnitSize;
            y = (int)rectTransform.anchoredPosition.y / board.UnitSize;

            fields_right = 0;
            x += blockWidth;

            while (!LineTaken(x, y, true))
            {
                ++fields_right;
                ++x;
            }

            x = (int)rectTransform.anchoredPosition.x / board.UnitSize;
            y = (int)rectTransform.anchoredPosition.y / board.UnitSize;

            fields_top = 0;
            y += blockHeight;

            while (!LineTaken(x, y, false))
            {
                ++fields_top;
                ++y;
            }
        }

        /// <summary>
        /// True if any cell beside the block at x, y is taken: a column of blockHeight cells when
        /// column is set, else a row of blockWidth cells.
        /// </summary>
        private bool LineTaken(int x, int y, bool column)
        {
            for (int i = 0; i < (column ? blockHeight : blockWidth); ++i)
            {
                if (board.CheckTakenBoardPosition(column ? x : x + i, column ? y + i : y))
                {
                    return true;
                }
            }

            return false;
        }

        private void ClampHorizontalMovement()
        {
            // For example, a start x of 200, a UnitSize of 100 and fields_left of 2 let the block
            // go no further left than x 0.
            if (rectTransform.anchoredPosition.x <= startAnchoredPosition.x - board.UnitSize * fields_left)
            {
                rectTransform.anchoredPosition = new Vector2((int)startAnchoredPosition.x - board.UnitSize * fields_left, (int)rectTransform.anchoredPosition.y);
            }

            if(rectTransform.anchoredPosition.x >= startAnchoredPosition.x + board.UnitSize * fields_right)
            {
                rectTransform.anchoredPosition = new Vector2((int)startAnchoredPosition.x + board.UnitSize * fields_right, (int)rectTransform.anchoredPosition.y);
            }
        }

        private void ClampVerticalMovement()
        {
            // The same bounds apply vertically, using fields_top above the start and fields_bottom
            // below it.
            if (rectTransform.anchoredPosition.y >= startAnchoredPosition.y + board.UnitSize * fields_top)
            {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, startAnchoredPosition.y + board.UnitSize * fields_top);
            }

            if(rectTransform.anchoredPosition.y <= startAnchoredPosition.y - board.UnitSize * fields_bottom)
            {
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, startAnchoredPosition.y - board.UnitSize * fields_bottom);
            }          
        }

        private void RePosition(bool state)
        {
            // Marks or clears every cell the block covers; the board ignores off-board cells.
            int x = (int)rectTransform.anchoredPosition.x / board.UnitSize;
            int y = (int)rectTransform.anchoredPosition.y / board.UnitSize;

            for(int i = 0; i < blockWidth; ++i)
            {
                for(int j = 0; j < blockHeight; ++j)
                {
                    board.BoardPosition(x + i, y + j, state);
                }
            }

            rePositioned = state;
        }
    }
}

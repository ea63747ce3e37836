/*
 * Button subclass that sends each of its clicks to the MemoryGameBoard found in its parents.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MiniGameMemoryGame
{
    public class MemoryGameCard : Button
    {
        /// <summary>
        /// Static, so one board reference is shared by all cards and found by the first card to
        /// wake.
        /// </summary>
        static MemoryGameBoard board;
    
        protected override void Awake()
        {
            if(board == null)
            {
                board = GetComponentInParent<MemoryGameBoard>();
            }

            onClick.AddListener(CardClicked);
        }

        private void CardClicked()
        {
            board.CardClicked(this);
        }
    }
}

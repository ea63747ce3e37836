/*
 * Builds a grid of card clones under this RectTransform and runs a pair-matching game on it.
 * Initialize must be called first: it sizes grid cells to fill the board, instantiates the cards
 * with MemoryGameCard attached, places mandatory sprites in pairs and then random optional ones,
 * and starts StartGame, which freezes the layout and can briefly reveal every card. Cards report
 * clicks to CardClicked, which keeps the first pick in firstSelection and hands the second to
 * SelectSecondCard. That coroutine locks all cards, compares the two front sprites, hides or
 * deactivates the pair and fires cardsMatch or cardsMiss. When no pairs remain, it fires
 * memoryGameFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

namespace MiniGameMemoryGame
{
    public class MemoryGameBoard : MonoBehaviour
    {
        [Header("Board Settings")]
        public Vector2Int boardSize;
        
        [Range(0f, 20f)]
        public float spacing = 20f;
        
        [Range(0, 10)]
        public int flashDuration;
        
        [Header("Resources")]
        public GameObject cardPrefab;
        /// <summary>
        /// Pool for the pairs not covered by mandatory sprites; each entry is used for at most one
        /// pair.
        /// </summary>
        public Sprite[] optionalCardSprites;

        public UnityEvent memoryGameFinished = new UnityEvent();
        /// <summary>
        /// Invoked with the GameObject of the first card of a matched pair.
        /// </summary>
        public UnityEventGameObject cardsMatch = new UnityEventGameObject();
        public UnityEvent cardsMiss = new UnityEvent();

        GridLayoutGroup layout;
        Vector2 boardSizeDelta;
        float cellWidth, cellHeight;

        GameObject clone;

        /// <summary>
        /// objectsToFind counts the pairs still on the board, and reaching zero ends the game.
        /// </summary>
        int objectsToFind, mandatoryObjectsCount;
        List<GameObject> allCards;

        /// <summary>
        /// Card revealed by the first click of a turn; null between turns.
        /// </summary>
        MemoryGameCard firstSelection;

        // both sprites and cards switch from list to list
        List<int> cardIndices;
        /// <summary>
        /// Unused indices into optionalCardSprites; a picked index is removed, so each sprite forms
        /// only one pair.
        /// </summary>
        List<int> spritesIndices;
        int tmpSpriteIndex, tmpCardIndex;

        public void Initialize(List<Sprite> mandatoryCardSprites = null, GameObject markItem = null)
        {
            allCards = new List<GameObject>();
            cardIndices = new List<int>();
            spritesIndices = new List<int>();
            mandatoryObjectsCount = 0;

            if (mandatoryCardSprites != null)
            {
                mandatoryObjectsCount = mandatoryCardSprites.Count;
            }

            boardSizeDelta = GetComponent<RectTransform>().sizeDelta;
            // The grid positions the clones; StartGame disables it one frame later.
            layout = gameObject.AddComponent<GridLayoutGroup>();

            if (boardSize.x == 0 || boardSize.y == 0) 
            {
                boardSize = new Vector2Int(4, 4);
            }

            // For an odd cell count such as 3 by 5, which gives 15, x drops to 2, so the board
            // holds 10 cards in 5 pairs.
            if (boardSize.x * boardSize.y % 2 != 0)
            {
                boardSize.x--; // can be x or y
                Debug.Log("Board size was changed so it can have even number of cars");
            }

            objectsToFind = boardSize.x * boardSize.y / 2;

            // Cells fill the board minus the gaps: a width of 800, spacing of 20 and 4 columns
            // give (800 - 60) / 4 = 185.
            cellWidth = (boardSizeDelta.x - spacing * (boardSize.x - 1)) / boardSize.x;
            cellHeight = (boardSizeDelta.y - spacing * (boardSize.y - 1)) / boardSize.y;

            layout.spacing = new Vector2(spacing, spacing);
            layout.cellSize = new Vector2(cellWidth, cellHeight);

            for (int i = 0; i < boardSize.x * boardSize.y; ++i)
            {
                clone = Instantiate(cardPrefab, transform);
                clone.AddComponent<MemoryGameCard>();

                allCards.Add(clone);
                clone.transform.SetAsLastSibling();

                // The clone's sibling index is stored as a free slot and later used to index
                // allCards.
                cardIndices.Add(clone.transform.GetSiblingIndex());
            }

            for(int i = 0; i < optionalCardSprites.Length; ++i)
            {
                spritesIndices.Add(i);
            }

            if (mandatoryCardSprites != null)
            {
                // Each mandatory sprite goes onto two random free cards, and removing the slot
                // after each pick keeps any card from getting two sprites. No more sprites are
                // placed than there are pairs.
                for(int i = 0; i < Mathf.Min(mandatoryObjectsCount, objectsToFind); ++i)
                {
                    tmpCardIndex = UnityEngine.Random.Range(0, cardIndices.Count);
                    allCards[cardIndices[tmpCardIndex]].transform.Find("CardFront/Item").GetComponent<Image>().sprite = mandatoryCardSprites[i];

                    if(markItem != null)
                    {
                        // The optional marker is parented under the card's item image, moved
                        // forward in z and shrunk to 0.3.
                        GameObject tmpMarkItem = Instantiate(markItem, allCards[cardIndices[tmpCardIndex]].transform.Find("CardFront/Item"));
                        tmpMarkItem.transform.localPosition = new Vector3(0, 0, -1);
                        tmpMarkItem.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    }

                    cardIndices.RemoveAt(tmpCardIndex);

                    tmpCardIndex = UnityEngine.Random.Range(0, cardIndices.Count);
                    allCards[cardIndices[tmpCardIndex]].transform.Find("CardFront/Item").GetComponent<Image>().sprite = mandatoryCardSprites[i];

                    if (markItem != null)
                    {
                        GameObject tmpMarkItem2 = Instantiate(markItem, allCards[cardIndices[tmpCardIndex]].transform.Find("CardFront/Item"));
                        tmpMarkItem2.transform.localPosition = new Vector3(0, 0, -1);
                        tmpMarkItem2.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    }

                    cardIndices.RemoveAt(tmpCardIndex);
                }
            }

            // The remaining pairs each draw a random unused optional sprite and put it on two
            // random free cards, in the same way as the mandatory ones.
            for (int i = 0; i < objectsToFind - mandatoryObjectsCount; ++i)
            {
                tmpSpriteIndex = UnityEngine.Random.Range(0, spritesIndices.Count);
                
                tmpCardIndex = UnityEngine.Random.Range(0, cardIndices.Count);
                allCards[cardIndices[tmpCardIndex]].transform.Find("CardFront/Item").GetComponent<Image>().sprite = optionalCardSprites[spritesIndices[tmpSpriteIndex]];
                cardIndices.RemoveAt(tmpCardIndex);
                
                tmpCardIndex = UnityEngine.Random.Range(0, cardIndices.Count);
                allCards[cardIndices[tmpCardIndex]].transform.Find("CardFront/Item").GetComponent<Image>().sprite = optionalCardSprites[spritesIndices[tmpSpriteIndex]];
                cardIndices.RemoveAt(tmpCardIndex);

                spritesIndices.RemoveAt(tmpSpriteIndex);
            }

            StopCoroutine(StartGame());
            StartCoroutine(StartGame());
        }

        IEnumerator StartGame()
        {
            // Waiting one frame lets the grid lay out the cards before it is disabled; with the
            // grid off, deactivating matched cards later does not shift the others.
            yield return new WaitForEndOfFrame();
            GetComponent<GridLayoutGroup>().enabled = false;

            if (flashDuration > 1)
            {
                foreach(GameObject card in allCards)
                {
                    // Cards are locked while face up, so no selection can start during the reveal.
                    card.GetComponent<MemoryGameCard>().interactable = false;
                    card.GetComponent<Animator>().Play("RevealCard");
                }

                yield return new WaitForSeconds(flashDuration);

                foreach (GameObject card in allCards)
                {
                    card.GetComponent<Animator>().Play("HideCard");
                    card.GetComponent<MemoryGameCard>().interactable = true;
                }
            }
        }

        public void CardClicked(MemoryGameCard card)
        {
            // The first click of a turn only reveals the card and remembers it.
            if(firstSelection == null)
            {
                firstSelection = card;
                card.GetComponent<Animator>().Play("RevealCard");
                return;
            }

            // Clicking the same card again leaves the turn open and only logs a message.
            if(firstSelection != card)
            {
                StartCoroutine(SelectSecondCard(card));
            }
            else
            {
                Debug.Log("Ne moze ponovo istu kartu!!!");
            }
        }

        IEnumerator SelectSecondCard(MemoryGameCard secondSelection)
        {
            foreach(GameObject card in allCards)
            {
                // All cards are locked so that no third card can be picked while the pair
                // resolves.
                card.GetComponent<MemoryGameCard>().interactable = false;
            }

            secondSelection.GetComponent<Animator>().Play("RevealCard");

            yield return new WaitForSeconds(1);

            // A match is decided by comparing the two front sprite references after a one-second
            // look.
            if(firstSelection.transform.Find("CardFront/Item").GetComponent<Image>().sprite == secondSelection.transform.Find("CardFront/Item").GetComponent<Image>().sprite)
            {
                Debug.Log("Pogodak, karte se gase");

                // Matched cards are deactivated, and the pair count drops before listeners are
                // told.
                firstSelection.gameObject.SetActive(false);
                secondSelection.gameObject.SetActive(false);

                objectsToFind--;

                cardsMatch.Invoke(firstSelection.gameObject);
            } 
            else
            {
                firstSelection.GetComponent<Animator>().Play("HideCard");
                secondSelection.GetComponent<Animator>().Play("HideCard");

                Debug.Log("Promasaj, vracamo karte");

                cardsMiss.Invoke();
            }

            yield return new WaitForSeconds(0.2f);

            // Clearing the selection ends the turn, so the next click starts a new pair.
            firstSelection = null;

            // Cards are unlocked only while pairs remain; otherwise the finished event fires and
            // they stay locked.
            if (objectsToFind > 0)
            {
                Debug.Log("Moze klik");
                foreach (GameObject card in allCards)
                {
                    card.GetComponent<MemoryGameCard>().interactable = true;
                }
            }
            else
            {
                Debug.Log("Mini Game finished!");
                memoryGameFinished.Invoke();
            }
        }
    }
}

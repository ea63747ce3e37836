/*
 * Runs the timed memory card mini-game. Awake collects the sprites that the selected recipe's
 * memory-game tasks require, subscribes to the board's match and finish events, and passes those
 * sprites to the board. Start waits for the board's flash duration and then starts the countdown
 * coroutine. A matched card whose front shows a task sprite marks that task completed. Either the
 * board's finish event or the countdown reaching zero marks the game as played, records it as the
 * last one played, and loads the potion-making scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MemoryGameManager : MonoBehaviour {

    [Header("Settings")]
    public int timer;

    [Header("References")]
    public Text timerText;
    public MiniGameMemoryGame.MemoryGameBoard board;
    public GameObject recipeItemMarkPrefab;

    /// <summary>
    /// Stays null when no recipe is selected, and board.Initialize then receives null.
    /// </summary>
    List<Sprite> mandatorySprites;

    /// <summary>
    /// Seconds remaining. Awake copies it from timer, and TimerCoroutine decrements it once per
    /// tick.
    /// </summary>
    int timeLeft;

    void Awake() {
        if (GlobalVariables.selectedPotionRecipe != null) {
            mandatorySprites = new List<Sprite>();
            foreach (MiniGameTask task in GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.MemoryGame].miniGameTasks) {
                mandatorySprites.Add((Sprite)task.taskItem);
            }
        }
        board.memoryGameFinished.AddListener(MiniGameFinished);
        board.cardsMatch.AddListener(CheckCardForTask);
        board.Initialize(mandatorySprites, recipeItemMarkPrefab);
        StopCoroutine("TimerCoroutine");
        timeLeft = timer;
        timerText.text = timeLeft.ToString();
    }

    IEnumerator Start() {        
        // Time spent during the board's flash delay is not counted against the player.
        yield return new WaitForSeconds(board.flashDuration);
        StartCoroutine("TimerCoroutine");
    }

    void MiniGameFinished() {
        if (GlobalVariables.selectedPotionRecipe != null) {
            GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.MemoryGame].miniGamePlayed = true;
        }
        GlobalVariables.lastMiniGamePlayed = (int)MiniGamesEnum.MemoryGame;
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("06_PotionMaking");
    }

    void CheckCardForTask(GameObject card) {
        if (GlobalVariables.selectedPotionRecipe != null) {
            foreach (MiniGameTask task in GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.MemoryGame].miniGameTasks) {
                // Sprites are compared by reference, and every task with the matched sprite is
                // marked, duplicates included.
                if ((Sprite)task.taskItem == card.transform.Find("CardFront/Item").GetComponent<Image>().sprite) {
                    task.completed = true;
                    Debug.Log("Task completed!");
                }
            }
        }
    }

    IEnumerator TimerCoroutine() {
        Debug.Log("TimerCoroutine started, paused: " + GlobalVariables.paused);
        // There is a half-second grace before the first one-second wait. With timer 30, the text
        // first shows 29 about 1.5 s in and reaches 0 about 30.5 s in, plus any paused time.
        yield return new WaitForSeconds(0.5f);
        while (timeLeft > 0) {
            yield return new WaitForSeconds(1);
            // While paused it waits frame by frame. The second already waited is still subtracted
            // once play resumes.
            while (GlobalVariables.paused) {
                yield return null;
            }
            timeLeft--;
            timerText.text = timeLeft.ToString();
        }
        Debug.Log("Time up!");
        // These are the same end steps as MiniGameFinished, so a timeout counts as playing the
        // game.
        if (GlobalVariables.selectedPotionRecipe != null) {
            GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.MemoryGame].miniGamePlayed = true;
        }
        GlobalVariables.lastMiniGamePlayed = (int)MiniGamesEnum.MemoryGame;
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("06_PotionMaking");
    }
}

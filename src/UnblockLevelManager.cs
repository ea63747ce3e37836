/*
 * Runs an Unblock mini-game session. It loads every level asset and plays levelsToPlay of them in
 * random order without repeats, each with a countdown of timer seconds that pauses while
 * GlobalVariables.paused is set. Solving a board marks its task complete, then plays sparks and
 * moves on; a timeout plays sparks and moves on without marking. After the last level it disables
 * the blocks, marks the mini-game played on the selected recipe and asks the MenuManager on
 * "Canvas" to transition to 06_PotionMaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnblockLevelManager : MonoBehaviour
{

    [Header("Settings")]
    public int levelsToPlay = 4;

    public int timer;

    [Header("References")]
    public Text timerText;
    public MiniGameUnblock.UnblockBoard board;
    public GameObject recipeItemPrefab;

    /// <summary>
    /// Holds the indices into levels that have not been played yet; each pick removes one, so no
    /// level repeats.
    /// </summary>
    List<int> levelIndicesPool = new List<int>();
    Object[] levels;
    /// <summary>
    /// A position within levelIndicesPool, not an index into levels.
    /// </summary>
    int levelIndex;
    int timeLeft;

    /// <summary>
    /// Counts the levels started. After NextLevel it is one past the task index of the board being
    /// played: the first board gets item 0 and currentLevel becomes 1, so solving it marks
    /// miniGameTasks[0].
    /// </summary>
    int currentLevel = 0;

    private void Awake()
    {
        board.boardSolved.AddListener(OnBoardSolved);
        levels = Resources.LoadAll<MiniGameUnblock.UnblockLevelData>("MiniGameUnblock/UnblockLevels");
        for (int i = 0; i < levels.Length; i++)
        {
            levelIndicesPool.Add(i);
        }
        NextLevel();
    }

    public void OnBoardSolved()
    {
        // Stopping the countdown keeps a timeout from also calling NextLevel during the 1-second
        // delay below.
        StopCoroutine("TimerCoroutine");
        if(GlobalVariables.selectedPotionRecipe != null)
        {
            GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.Unblock].miniGameTasks[currentLevel-1].completed = true;
        }
        try
        {
        	// The animation name depends on the board's exit position. A failure is only logged,
        	// so the advance below is still scheduled.
        	board.MainBlock.GetComponentInChildren<Animator>().Play("Exit_" + board.ExitPosition);
        }
        catch(System.Exception e)
        {
        	Debug.Log("Unable to play exit animation: " + e.Message);
        }
        
        Timer.Schedule(this, 1.0f, () =>
            {
                PlayParticles();

                NextLevel();
            });

    }

    void NextLevel()
    {
        if (currentLevel < levelsToPlay)
        {
            // Random.Range with ints excludes the upper bound. For example, with the pool
            // [0,1,2,3,4], position 2 loads level 2 and leaves [0,1,3,4].
            levelIndex = Random.Range(0, levelIndicesPool.Count);
            board.LoadLevel((MiniGameUnblock.UnblockLevelData)levels[levelIndicesPool[levelIndex]]);
            levelIndicesPool.RemoveAt(levelIndex);

            AddItemToBoardPiece(currentLevel);

            currentLevel++;

            // Stopping by name works only because the coroutine is started by the same string
            // name.
            StopCoroutine("TimerCoroutine");
            timeLeft = timer;
            timerText.text = timeLeft.ToString();
            StartCoroutine("TimerCoroutine");
        }
        else
        {
            StopCoroutine("TimerCoroutine");
            Debug.Log("Level finished");

            // The true argument includes inactive blocks, so no block can be moved during the
            // transition.
            foreach (MiniGameUnblock.BlockMovement blockMovement in board.GetComponentsInChildren<MiniGameUnblock.BlockMovement>(true))
            {
                blockMovement.enabled = false;
            }

            if(GlobalVariables.selectedPotionRecipe != null)
            {
                GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.Unblock].miniGamePlayed = true;
            }
            GlobalVariables.lastMiniGamePlayed = (int)MiniGamesEnum.Unblock;

            GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("06_PotionMaking");
        }
    }

    IEnumerator TimerCoroutine()
    {
        // After a first 0.5 s, each tick waits 1 s and then holds while paused before counting
        // down. A timer of 60 therefore takes about 60.5 s of unpaused time.
        yield return new WaitForSeconds(0.5f);
        while (timeLeft > 0)
        {
            yield return new WaitForSeconds(1.0f);
            while (GlobalVariables.paused)
            {
                yield return null;
            }
            timeLeft--;
            timerText.text = timeLeft.ToString();
        }

        Debug.Log("Time up!");
        PlayParticles();

        // A timeout advances without marking the task complete.
        NextLevel();
    }

    void AddItemToBoardPiece(int index)
    {
        try
        {
            // The item goes under the main block's first child, centred and at unit scale. Any
            // failure, including a missing recipe entry, is logged rather than interrupting
            // NextLevel.
            GameObject item = Instantiate(recipeItemPrefab, board.MainBlock.GetChild(0));
            item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            item.GetComponent<RectTransform>().localScale = Vector3.one;
            if (GlobalVariables.selectedPotionRecipe != null)
            {
                item.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = (Sprite)GlobalVariables.selectedPotionRecipe.ingredients[(int)MiniGamesEnum.Unblock].miniGameTasks[index].taskItem;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Unable to add item to board piece: " + e.Message);
        }

    }

    void PlayParticles()
    {
    	GameObject.Find("Canvas/BG/AnimationHolder/SparksArrival").GetComponent<ParticleSystem>().Play();
    	
    }

}

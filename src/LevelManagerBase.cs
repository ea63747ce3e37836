/*
 * Tracks actions through phases. Each ActionDoneInPhase call fires OnActionDone with the action's
 * index within the current phase. When the phase's itemsInPhase count is reached, it resets the
 * count, advances the phase and fires OnPhaseDone; after the last phase it fires OnLevelDone.
 * Later calls do nothing until ResetLevel.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelManagerBase : MonoBehaviour
{

    [Header("Level Configuration")]
    [Tooltip("Konfiguracija nivoa na osnovu broja faza i elemenata u svakoj fazi")]
    public Phase[] levelConfig;

    protected UnityEventInt OnActionDone = new UnityEventInt();
    protected UnityEventInt OnPhaseDone = new UnityEventInt();
    protected UnityEvent OnLevelDone = new UnityEvent();

    private int actionsDoneInPhase;
    protected int phasesDone;

    private bool levelFinished;

    public void ActionDoneInPhase()
    {
        if (levelFinished)
        {
            return;
        }

        Debug.Log(name + " Action " + actionsDoneInPhase + " done in phase " + phasesDone);

        if (OnActionDone != null)
        {
            OnActionDone.Invoke(actionsDoneInPhase);
        }

        actionsDoneInPhase++;
        // For example, with phases of 2 and 3 items, calls one and two finish phase 0, and calls
        // three to five finish phase 1 and the level. A phase with 0 items still needs one call.
        if (actionsDoneInPhase >= levelConfig[phasesDone].itemsInPhase.Length)
        {
            actionsDoneInPhase = 0;
            phasesDone++;

            if (OnPhaseDone != null)
            {
                OnPhaseDone.Invoke(phasesDone);
            }

            if (phasesDone >= levelConfig.Length)
            {
                if (OnLevelDone != null)
                {
                    OnLevelDone.Invoke();
                }
                levelFinished = true;
            }
        }
    }

    public void ResetLevel()
    {
        levelFinished = false;
        actionsDoneInPhase = 0;
        phasesDone = 0;
    }

}

[System.Serializable]
public class Phase
{
    public GameObject[] itemsInPhase;
}

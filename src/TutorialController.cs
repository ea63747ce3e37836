/*
 * Walks through a list of TutorialStep entries and, after each step's delay, plays the Animator
 * state named after that step's type. Update drives progress from mouse input: a press stops the
 * pointer and plays the None state, and a release advances Text steps or replays other steps once
 * their delay has passed. With blockEnabled, every GraphicRaycaster under Canvas is switched off
 * except the one on the current step's first position point, and the saved states come back after
 * the last step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    [Header("Steps configuration")]
    public List<TutorialStep> tutorialSteps;

    [Header("Tutorial configuration")]
    public bool reInitializeOnEnable;
    public bool blockEnabled;

    public UnityEvent tutorialFinished = new UnityEvent();

    Animator tutorialAnim;
    int stepCounter = 0;

    GraphicRaycaster[] raycasters;
    /// <summary>
    /// Enabled flags of the raycasters captured in Init, matched to raycasters by index, and put
    /// back by RestoreRaycasters.
    /// </summary>
    bool[] raycasterStates;
    /// <summary>
    /// Set at the end of Init, so OnEnable restarts the tutorial only the first time unless
    /// reInitializeOnEnable is set.
    /// </summary>
    bool initialized = false;

    /// <summary>
    /// True while a step's animation is scheduled but has not played yet; during that time Update
    /// ignores releases on non-Text steps.
    /// </summary>
    bool inDelay = false;

    Text tutorialText;

    void Awake()
    {
        tutorialAnim = GetComponentInChildren<Animator>();
        tutorialText = transform.Find("AnimationHolder/TutorialTextHolder/TutorialText").GetComponent<Text>();
        raycasters = GameObject.Find("Canvas").GetComponentsInChildren<GraphicRaycaster>(true);
    }

    void OnEnable()
    {
        if(!initialized || reInitializeOnEnable)
        {
            stepCounter = 0;

            StopCoroutine(Init());
            StartCoroutine(Init());
        }
    }

    System.Collections.IEnumerator Init()
    {
        if (blockEnabled)
        {
            // States are captured before any disabling, so RestoreRaycasters returns the scene's
            // own settings.
            raycasterStates = new bool[raycasters.Length];
            for (int i = 0; i < raycasters.Length; i++)
            {
                raycasterStates[i] = raycasters[i].enabled;
            }

            yield return null;

            DisableRaycasters();
        }

        // Needs at least one step, because an empty list makes this index out of range.
        Invoke("PlayCurrentStepAnimation", tutorialSteps[stepCounter].delay);

        yield return null;

        initialized = true;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            tutorialAnim.GetComponent<TutorialAnimEvents>().StopAllCoroutines();
            tutorialAnim.Play(TutorialStepType.None.ToString());
        }

        // GetCurrentStep is null once stepCounter has passed the end, so releases do nothing after
        // JumpToStep goes past the last step.
        if (Input.GetMouseButtonUp(0) && GetCurrentStep() != null)
        {
            if(tutorialSteps[stepCounter].stepType == TutorialStepType.Text)
            {
                NextStep();
            }
            else
            {
                // A release on a non-Text step replays that step from its delay, unless it is
                // still waiting to play.
                if (!inDelay)
                {
                    JumpToStep(stepCounter);
                }
            }
        }
    }

    /// <summary>
    /// Skips the current step
    /// </summary>
    public void NextStep()
    {
        Debug.Log("NextStep tutorial controller");
        tutorialAnim.Play(TutorialStepType.None.ToString());
        CancelInvoke("PlayCurrentStepAnimation");
        inDelay = false;

        // With 3 steps, calling NextStep at index 2 makes stepCounter 3 and takes the finishing
        // branch.
        stepCounter++;

        if (stepCounter < tutorialSteps.Count)
        {
            if (blockEnabled)
            {
                DisableRaycasters();
            }

            Invoke("PlayCurrentStepAnimation", tutorialSteps[stepCounter].delay);
            inDelay = true;
        }
        else
        {
            if (blockEnabled)
            {
                // Any pending restore is cancelled first, so the saved states are applied once,
                // 0.2 seconds later.
                CancelInvoke("RestoreRaycasters");
                Invoke("RestoreRaycasters", 0.2f);
            }

            tutorialFinished.Invoke();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Jumps to the step with an index
    /// </summary>
    public void JumpToStep(int index)
    {
        tutorialAnim.Play(TutorialStepType.None.ToString());
        CancelInvoke("PlayCurrentStepAnimation");
        inDelay = false;

        stepCounter = index;

        // An index past the end only lifts blocking. Unlike NextStep, it does not raise
        // tutorialFinished or deactivate the object, and Update then leaves releases alone.
        if (index < tutorialSteps.Count)
        {
            if (blockEnabled)
            {
                DisableRaycasters();
            }

            Invoke("PlayCurrentStepAnimation", tutorialSteps[index].delay);
            inDelay = true;
        }
        else
        {
            if (blockEnabled)
            {
                CancelInvoke("RestoreRaycasters");
                Invoke("RestoreRaycasters", 0.2f);
            }
        }
    }

    void DisableRaycasters()
    {
        // A huge drag threshold stops the EventSystem from turning presses into drags while input
        // is blocked; RestoreRaycasters sets it back to 25.
        EventSystem.current.pixelDragThreshold = 250000;

        for (int i = 0; i < raycasters.Length; i++)
        {
            raycasters[i].enabled = false;
        }

        try
        {
            // Re-enables only the raycaster on the step's first position point. If that point or
            // its component is missing, the exception is logged and every raycaster stays off.
            tutorialSteps[stepCounter].positionPoints[0].GetComponent<GraphicRaycaster>().enabled = true;
        }
        catch(System.Exception exception)
        {
            Debug.Log("Caught exeption in DisableRaycasters: " + exception.Message);
        }
    }

    void RestoreRaycasters()
    {
        for (int i = 0; i < raycasters.Length; i++)
        {
            raycasters[i].enabled = raycasterStates[i];
        }


        EventSystem.current.pixelDragThreshold = 25;
    }

    public TutorialStep GetCurrentStep()
    {
        // Returns null once stepCounter reaches the count, for example index 3 in a list of 3
        // steps.
        if(stepCounter < tutorialSteps.Count)
        {
            return tutorialSteps[stepCounter];
        }

        return null;
    }

    void PlayCurrentStepAnimation()
    {
        if(tutorialSteps[stepCounter].stepType == TutorialStepType.Text)
        {
            // Only Text steps change the label, so other steps keep the last text that was shown.
            tutorialText.text = tutorialSteps[stepCounter].stepDescription;
        }

        // Plays on layer 0 from normalized time 0, so a step replayed through JumpToStep restarts
        // its animation.
        tutorialAnim.Play(tutorialSteps[stepCounter].stepType.ToString(),0, 0);
        inDelay = false;
    }
}

/*
 * Moves this pointer object along the current step's positionPoints, taken from the
 * TutorialController on a parent. InitialPosition snaps the pointer to the first point.
 * StartMoving runs the path only for Drag steps, restarting any path already running, and sets the
 * EndDragTrigger on the Animator when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialAnimEvents : MonoBehaviour
{
    float initialDistance = 10f;

    TutorialController tutorialController;

    void Awake()
    {
        tutorialController = GetComponentInParent<TutorialController>();
    }

    public void StartMoving()
    {
        if(tutorialController != null && tutorialController.GetCurrentStep() != null)
        {
            MoveTutorialPointer(tutorialController.GetCurrentStep());
        }
    }

    public void InitialPosition()
    {
        if (tutorialController != null && tutorialController.GetCurrentStep() != null)
        {
            transform.position = tutorialController.GetCurrentStep().positionPoints[0].position;
        }
    }

    void MoveTutorialPointer(TutorialStep step)
    {
        if(step.stepType == TutorialStepType.Drag)
        {
            // The coroutine is stopped and started by name, which lets a path that is already
            // running be stopped before it restarts.
            StopCoroutine("MoveTutorialPointerCoroutine");
            StartCoroutine("MoveTutorialPointerCoroutine", step);
        }
        else
        {
            Debug.Log("Step type is not Drag!");
        }
    }

    System.Collections.IEnumerator MoveTutorialPointerCoroutine(TutorialStep step)
    {
        // Waits one frame before it reads the start position.
        yield return null;

        for (int i = 0; i < step.positionPoints.Count - 1; i++)
        {
            // Speed is the leg's length per second, so each leg takes about one second whatever
            // its size: a 5-unit leg moves at 5 units per second.
            initialDistance = Vector3.Distance(transform.position, step.positionPoints[i + 1].position);

            while (Vector3.Distance(transform.position, step.positionPoints[i + 1].position) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, step.positionPoints[i + 1].position, initialDistance * Time.deltaTime);
                yield return null;
            }

            // Once the pointer is within 0.1 units it snaps exactly onto the point, so the next
            // leg starts from the point itself.
            transform.position = step.positionPoints[i + 1].position;
            yield return null;
        }

        // Only reached when the whole path completes; a press that stops this coroutine skips the
        // trigger.
        GetComponent<Animator>().SetTrigger("EndDragTrigger");
    }
}

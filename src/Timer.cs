/*
 * Runs a callback once after a delay in seconds, using a coroutine on the given MonoBehaviour. The
 * task is lost if that object is deactivated or destroyed first.
 */
using UnityEngine;

public class Timer
{
    public delegate void Task();
    static MonoBehaviour behaviour;

    public static void Schedule(MonoBehaviour _behaviour,float delay, Task task)
    {
        behaviour = _behaviour;

        behaviour.StartCoroutine(DoTask(task, delay));

    }

    static System.Collections.IEnumerator DoTask(Task task, float delay)
    {
        yield return new WaitForSeconds(delay);

        task();
    }
}

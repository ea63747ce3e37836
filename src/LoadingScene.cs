/*
 * Waits one second, then loads the scene named by GlobalVariables.sceneToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel(GlobalVariables.sceneToLoad);
    }
}

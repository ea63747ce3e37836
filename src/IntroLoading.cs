/*
 * Waits three seconds after the scene starts, then loads the 01_Splash scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroLoading : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        Application.LoadLevel("01_Splash");
    }
}

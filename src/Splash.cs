/*
 * Loads the scene at build index 1 one second after Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    private void Awake() 
    {
          Invoke("GoToMenuLoader", 1);
    }

    void  GoToMenuLoader()
    {
        SceneManager.LoadScene(1);
    }
}

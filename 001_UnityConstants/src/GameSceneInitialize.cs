/*
 * Waits one frame, then loads the scene at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using TalteBex;

public class GameSceneInitialize : CacheBehaviour
{
    const int MAIN_MENU_INDEX = 2;

    IEnumerator Start()
    {
        yield return null; // one frame.
        SceneManager.LoadScene(MAIN_MENU_INDEX);
    }
}

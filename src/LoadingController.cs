/*
 * When the loading scene starts, waits a random 0.2 to 0.6 seconds, then starts loading,
 * asynchronously, the scene named by TheGameController.LoadedScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadGamePlay());
    }

    #region Coroutines
    IEnumerator LoadGamePlay()
    {
        yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
        SceneManager.LoadSceneAsync(TheGameController.instance.LoadedScene);
    }
    #endregion
}

/*
 * Waits for the intro animation to end, then unsubscribes and starts loading the scene at build
 * index 1 asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class MainSceneLoader : MonoBehaviour
{
    bool isAnimationFinished = false;

    void Start()
    {
        Intro.instance.onAnimationFinished += FinishAnimation;
    }

    void OnDestroy()
    {

    }

    void UnSubscribeInternet()
    {

    }

    void FinishAnimation()
    {
        Debug.LogError("Finish animation");
        Intro.instance.onAnimationFinished -= FinishAnimation;
        isAnimationFinished = true;
        Load();
    }

    void Load()
    {
        Debug.LogError("Starting loadding main scene");
        // The flag is set only in FinishAnimation, so calling Load earlier does nothing.
        if (isAnimationFinished)
        {
            Debug.LogError("Main scene just before");
            SceneManager.LoadSceneAsync(1);
        }
    }
}

/*
 * Keeps a single persistent SceneManager that loads scenes in one of two ways. It can load at once
 * asynchronously, or create a fade prefab and load after 0.3 seconds. Each way logs the target
 * scene to Google Analytics.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour
{
    static SceneManager instance;

    string nextScene;

    void Awake()
    {
        // A later duplicate destroys only its own component, not its GameObject. The first
        // instance survives scene loads through DontDestroyOnLoad.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
    }

    public static SceneManager getInstance()
    {
        return instance;
    }

    public void LoadScene(string sceneToLoad)
    {
        DisableSystemUI.DisableNavUI();
        SystemSetting.loadedLevelName = string.Empty;
        GoogleAnalytics.LogScreen(sceneToLoad);
        Application.LoadLevelAsync(sceneToLoad);
    }

    public void LoadScene(string sceneToLoad, bool isLoading)
    {
        DisableSystemUI.DisableNavUI();
        // nextScene is shared by both coroutines, so a second call before the 0.3-second wait ends
        // changes the scene the pending coroutine loads.
        nextScene = sceneToLoad;
        GameObject.Instantiate(Resources.Load("Prefabs/SceneFadeInOut"));
        StartCoroutine("viewScene");
    }

    public void LoadSceneAdd(string sceneToLoad, bool isLoading)
    {
        DisableSystemUI.DisableNavUI();
        nextScene = sceneToLoad;
        GameObject.Instantiate(Resources.Load("Prefabs/SceneFadeInOut"));
        StartCoroutine("addScene");
    }

    IEnumerator viewScene()
    {
        // Waiting after the fade prefab is created lets it play before the scene switch.
        yield return new WaitForSeconds(0.3f);
        SystemSetting.loadedLevelName = string.Empty;
        GoogleAnalytics.LogScreen(nextScene);
        Application.LoadLevel(nextScene);
    }

    IEnumerator addScene()
    {
        yield return new WaitForSeconds(0.3f);
        SystemSetting.loadedLevelName = string.Empty;
        GoogleAnalytics.LogScreen(nextScene);
        // Additive loading keeps the current scene's objects and adds the new scene's objects
        // alongside them.
        Application.LoadLevelAdditive(nextScene);
    }
}

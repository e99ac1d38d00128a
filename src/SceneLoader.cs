using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载器：kept across scene loads; a copy brought by a loaded scene destroys itself.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public static SceneLoader instance;

    [SerializeField] private GameObject loadingScreen;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The scene is loaded after this returns; with showLoadingScreen the loading screen covers the
    /// switch until the new scene has started.
    /// </summary>
    public void LoadScene(string sceneName, bool showLoadingScreen)
    {
        StartCoroutine(Load(sceneName, showLoadingScreen));
    }

    private IEnumerator Load(string sceneName, bool showLoadingScreen)
    {
        loadingScreen.SetActive(showLoadingScreen);
        SceneManager.LoadScene(sceneName);
        // The new scene is built at the end of this frame and starts on the next one.
        yield return null;
        loadingScreen.SetActive(false);
    }
}

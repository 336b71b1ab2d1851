/*
 * Loads a scene additively and, once any scene finishes loading, unloads the named previous scene
 * and runs the stored callback. The handler removes itself on its first call; a new LoadScene
 * before then replaces the stored name and callback.
 */
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class SceneLoader
{
    private static string sceneToUnload;
    private static UnityAction loadedSceneCallback; // Ugly but so useful
    
    public static void LoadScene( string _sceneToLoad, UnityAction _callback = null, string _sceneToUnload = null)
    {
        SceneManager.LoadScene(_sceneToLoad, LoadSceneMode.Additive);
        sceneToUnload = _sceneToUnload;
        SceneManager.sceneLoaded += UnloadScene;
        loadedSceneCallback = _callback;
    }

    static void UnloadScene( Scene _sceneLoaded, LoadSceneMode _loadSceneMode )
    {
        // Pour éviter que ce soit appelé plusieurs fois
        SceneManager.sceneLoaded -= UnloadScene;

        // A null or empty name skips the unload, so callers can add a scene without replacing
        // anything.
        if (!string.IsNullOrEmpty(sceneToUnload))
        {
            SceneManager.UnloadSceneAsync(sceneToUnload);
        }

        if (loadedSceneCallback != null)
        {
            loadedSceneCallback.Invoke();
        }
    }
}

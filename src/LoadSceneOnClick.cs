using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loading for UI buttons.
/// </summary>
public class LoadSceneOnClick : MonoBehaviour
{
    /// <summary>
    /// Used to load a scene by int
    /// </summary>
    public void LoadByIndex(int sceneIndex)
    {
        // sceneIndex is a build-settings index.
        SceneManager.LoadScene(sceneIndex);
    }
    /// <summary>
    /// Restarts the current scene
    /// </summary>
    public void RestartCurrentScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}

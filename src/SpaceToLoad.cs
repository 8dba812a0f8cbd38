/*
 * Loads the scene at loadLevelIndex when Space is pressed; isLoading stops any later press from
 * loading again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpaceToLoad : MonoBehaviour
{
    public int loadLevelIndex = 0;
    bool isLoading = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && !isLoading) {
            SceneManager.LoadScene(loadLevelIndex);
            isLoading = true;
        }
    }
}

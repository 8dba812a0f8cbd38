using UnityEngine;

/// <summary>
/// Quits the built application.
/// </summary>
public class ExitGameOnClick : MonoBehaviour
{
    /// <summary>
    /// Exits the game
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }
}

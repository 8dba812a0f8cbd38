using UnityEngine;

/// <summary>
/// Single-instance game state and score; GameOver shows the game-over panel and frees the cursor.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState { Playing, PlayerDead }

    public static GameManager Instance { get; private set; }

    public GameState gameState { get; private set; }
    public int Score { get; private set; }

    [SerializeField]
    private GameObject _gameOverPanel;

    //------------------------------------------------------------------------------
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    //------------------------------------------------------------------------------
    public void AddScore(int points)
    {
        Score += points;
    }

    //------------------------------------------------------------------------------
    public void GameOver()
    {
        gameState = GameState.PlayerDead;
        _gameOverPanel.SetActive(true);
        // Unlocks and shows the cursor so the game-over panel can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}

/*
 * Toggles a pause state with the Escape key, except while GameManager reports the player dead.
 * Pausing freezes time-scaled updates and shows the menu panel. It also disables the first-person
 * controller and frees and shows the cursor. Unpausing reverses each of these.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseGame : MonoBehaviour
{
    [SerializeField]
    private GameObject _pauseGameMenuPanel;  

    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController _playerController;

    bool _paused;

    #region Unity Methods
    //------------------------------------------------------------------------------
    private void Start()
    {
        // A Player-tagged object carrying a FirstPersonController must exist when Start runs.
        _playerController = GameObject.FindWithTag("Player").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
    }

    //------------------------------------------------------------------------------
    private void Update()
    {
        // GetKeyUp fires on release, so one press toggles exactly once.
        if (Input.GetKeyUp(KeyCode.Escape) && GameManager.Instance.gameState != GameManager.GameState.PlayerDead)
        {
            TogglePause();
        }
    }
    #endregion

    #region Class Methods
    //------------------------------------------------------------------------------
    public void TogglePause()
    {
        _paused = !_paused;
        // A timeScale of 0 stops deltaTime-driven motion and physics, and the menu buttons can
        // call TogglePause directly to resume.
        Time.timeScale = _paused ? 0 : 1;
        _pauseGameMenuPanel.SetActive(_paused);
        _playerController.enabled = !_paused;
        Cursor.lockState = _paused ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = _paused;
    }
    #endregion
}

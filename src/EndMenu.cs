/*
 * Calling again loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndMenu : MonoBehaviour {

	public void again()
	{
		SceneManager.LoadScene(0);
	}
}

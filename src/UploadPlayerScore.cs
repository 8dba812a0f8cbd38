/*
 * Sends the player's name and GameManager's score to a web endpoint when the upload button is
 * clicked. OnClickedUploadButton captures both values before UploadScore builds a GET URL with the
 * key, the escaped name and the score. On a network error it logs and shows the error text. On
 * success it logs the response and hides this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class UploadPlayerScore : MonoBehaviour
{
    public Text userNameText;
    public GameObject uploadErrorText;

    private int _playerScore;

    [SerializeField]
    private string _baseURL = "https://scores.example/submitHighscore";
    private string _apiKey = "YOUR_API_KEY";
    private string _playerName = "NoName";

    //------------------------------------------------------------------------------
    void Start()
    {

    }

    //------------------------------------------------------------------------------
    public void OnClickedUploadButton()
    {
        _playerName = userNameText.text;
        _playerScore = GameManager.Instance.Score;
        StartCoroutine(UploadScore());
    }

    //------------------------------------------------------------------------------
    private IEnumerator UploadScore()
    {
        // A null name becomes an empty string before escaping. Escaping keeps spaces and symbols
        // in the name from breaking the query string.
        string fullURL = _baseURL + "?key=" + _apiKey + "&name=" + WWW.EscapeURL(_playerName ?? string.Empty) + "&score=" + _playerScore;
        // The using block disposes the request once the response has been handled.
        using (UnityWebRequest www = UnityWebRequest.Get(fullURL)) {
            yield return www.Send();

            if (www.isError)
            {
                Debug.Log(www.error);
                uploadErrorText.SetActive(true);
            }
            else
            {
                Debug.Log("Form upload complete!" + "   (RESPONSE: " +www.downloadHandler.text+ ")");
                gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Each frame slides a UI pulse, derives Health from elapsed seconds, sets the element's height and
 * the player's heartbeat volume from Health, and loads the death scene once Health falls below 9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HealthPulse : MonoBehaviour {

	public int Health = 100;
	public int TotalLifeTime = 60;
	public float PulseAmount = 0.50f;
	private float healthRatio = 1f;
	private float WaveRightExtreme = 100f;
	private float WaveResetTrigger = 72f;
	private float _lifetime;
	private RectTransform _rectTransform;
	private GameObject _playerController;
	private AudioSource _heartbeat;
	private float MaxLife;

	void Start () {
		_playerController = GameObject.FindWithTag ("Player");
		var audio_sources = _playerController.GetComponents<AudioSource> ();
		foreach (var audio_source in audio_sources) {
			if (audio_source.clip != null) {
				// Keeps the last AudioSource on the player that has a clip.
				_heartbeat = audio_source;
			}
		}

		MaxLife = TotalLifeTime * 1000f;
		_lifetime = MaxLife;
		_rectTransform = GetComponent<RectTransform> ();
		_rectTransform.position = new Vector3(_rectTransform.position.x, _rectTransform.position.y, _rectTransform.position.z);
	}

	// Update is called once per frame
	void Update () {
		if (Health < 9) {
			SceneManager.LoadScene("death");
		} else {
			MovePulse ();
			_lifetime -= Time.deltaTime;
			// With TotalLifeTime 60, MaxLife is 60000, so Health is floor(600 / elapsed seconds):
			// 100 at 6 s, 10 at 60 s, and below 9 after about 66.7 s.
			Health = Mathf.FloorToInt(MaxLife / (MaxLife - _lifetime) * .01f);
			UpdateHealth ();
			UpdateEcho ();
		}
	}
    
	void UpdateEcho() {
        // Health 100 gives volume 0.1; Health 10 gives 1.
        _heartbeat.volume = Mathf.Clamp((110 - Health) * 0.01f, .10f, 1f);
	}

	void UpdateHealth(){
		_rectTransform.sizeDelta = new Vector2 (_rectTransform.rect.width, Mathf.Clamp(Mathf.Abs (healthRatio * Health), 3f, 100f));
    }
    
	void MovePulse(){
		Vector3 newPosition = new Vector3 (_rectTransform.position.x - 	PulseAmount, _rectTransform.position.y, _rectTransform.position.z);
        
		// Once x drops below 72 the element jumps back to x 100.
		if (_rectTransform.position.x < WaveResetTrigger) {
			newPosition = new Vector3(WaveRightExtreme, _rectTransform.position.y, _rectTransform.position.z);
		}
		_rectTransform.position = newPosition;
        
    }
}

/*
 * Waits for a key press on the game-over image and then restarts the round: it respawns each
 * player, hides the image, resets the time scale and restarts the music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
using UnityEngine.EventSystems;

public class GameOver : MonoBehaviour
{
	public const float waitTime = 2;
	public Image im = null;
	private float timer;
	// Use this for initialization
	void Start () {
		timer = 0;
	}

	// Update is called once per frame
	void Update () {
		if (im.enabled)
		{
			// Time.deltaTime is scaled by Time.timeScale, so during a slow-motion death the
			// two-second wait takes longer in real time.
			timer+=Time.deltaTime;
		}
		if (timer >= waitTime && im.enabled && Input.anyKeyDown)
		{
			// Each player type is optional; a missing one is skipped.
			var p1 = FindObjectOfType<P1>();
			if(p1)
				p1.Reset();
			var p2 = FindObjectOfType<P2>();
			if(p2)
				p2.Reset();
			var p3 = FindObjectOfType<P3ForJoyStick>();
			if(p3)
				p3.Reset();
			im.enabled = false;
			Time.timeScale = 1;
			FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.START_GAME,false);
			FindObjectOfType<AudioManager>().PlayAudio(AudioManager.Audio.BATTLE_BGM,true);
			timer = 0;
		}
	}
}

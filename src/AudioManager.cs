/*
 * Holds one inspector-assigned AudioSource per sound and lets other scripts play or stop them by
 * enum value. Player and GameOver fetch it with FindObjectOfType on each call, so the scene needs
 * an instance of it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
using UnityEngine.EventSystems;

public class AudioManager : MonoBehaviour
{
    public AudioSource STORAGE;
    public AudioSource SHOOT;
    public AudioSource HIT;
    public AudioSource EAT_ITEM;
    public AudioSource APPEAR_ITEM;
    public AudioSource START_GAME;
    public AudioSource BATTLE_BGM;
	public AudioSource WAVE_AUDIO;

    /// <summary>
    /// WAVE_AUDIO has no entry here, so it is reached only through PlayWaveAudio.
    /// </summary>
    public enum Audio
    {
        STORAGE,
        SHOOT,
        HIT,
        EAT_ITEM,
        APPEAR_ITEM,
        START_GAME,
        BATTLE_BGM
    }

    public void PlayAudio(Audio type, bool isLoop)
    {
        AudioSource temp=null;
        switch (type)
        {
            case Audio.STORAGE:
                temp = STORAGE;
                break;
            case Audio.SHOOT:
                temp = SHOOT;
                break;
            case Audio.HIT:
                temp = HIT;
                break;
            case Audio.EAT_ITEM:
                temp = EAT_ITEM;
                break;
            case Audio.APPEAR_ITEM:
                temp = APPEAR_ITEM;
                break;
            case Audio.START_GAME:
                temp = START_GAME;
                break;
            case Audio.BATTLE_BGM:
                temp = BATTLE_BGM;
                break;
        }
        // An unassigned source, a source without a clip, or an enum value not matched above makes
        // the call do nothing.
        if (temp == null || temp.clip==null)
            return;
        // Stopping first makes every call restart the clip from the beginning, so a repeated SHOOT
        // cuts off the previous one on the same source.
        temp.Stop();
        if (temp.loop != isLoop)
            temp.loop = isLoop;
        temp.Play();
    }

	public void StopAudio(Audio type)
	{
		AudioSource temp=null;
		switch (type)
		{
			case Audio.STORAGE:
				temp = STORAGE;
				break;
			case Audio.SHOOT:
				temp = SHOOT;
				break;
			case Audio.HIT:
				temp = HIT;
				break;
			case Audio.EAT_ITEM:
				temp = EAT_ITEM;
				break;
			case Audio.APPEAR_ITEM:
				temp = APPEAR_ITEM;
				break;
			case Audio.START_GAME:
				temp = START_GAME;
				break;
			case Audio.BATTLE_BGM:
				temp = BATTLE_BGM;
				break;
		}
		if (temp == null || temp.clip==null)
			return;
		temp.Stop();
	}

	/// <summary>
	/// Unlike PlayAudio, this leaves a clip that is already playing untouched instead of restarting
	/// it; WAVE_AUDIO must be assigned.
	/// </summary>
	public void PlayWaveAudio()
	{
		if (WAVE_AUDIO.isPlaying)
			return;
		WAVE_AUDIO.Play();
	}
}

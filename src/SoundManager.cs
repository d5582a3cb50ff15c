/*
 * Central audio player that persists across scene loads: one AudioSource per named sound effect,
 * one for arbitrary clips and one for music. Awake registers the static instance, reads the music
 * and sound toggles from GameManager.prefs and mutes the sources to match, so GameManager.prefs
 * must be set before this Awake runs. Callers play an effect by keyword through
 * PlaySingle(string), play a clip through PlaySingle(AudioClip), and toggle effect muting through
 * AdjustSfx.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;
	public AudioSource aaaSfxSource; //source if definition is not exist
	public AudioSource airSfxSource; 
	public AudioSource bowlingSfxSource;
	public AudioSource clothSfxSource;
	public AudioSource crispSfxSource;
	public AudioSource explodeSfxSource;
	public AudioSource glassSfxSource;
	public AudioSource juicySfxSource;
	public AudioSource metalSfxSource;
	public AudioSource softSfxSource;
	public AudioSource woodenSfxSource;
	public AudioSource coinSfxSource;
	public AudioSource finalSfxSource; //source for ad-hoc sound
	public AudioSource musicSource;
	private PlayerPrefsHandler prefs;
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;

	void Awake()
	{

		if (instance == null)
			instance = this;
		else if (instance != this) {
			Destroy(gameObject);
		}

		prefs = GameManager.prefs;
		AdjustSettings();
		DontDestroyOnLoad(gameObject);
	}

	public void PlaySingle(AudioClip clip) {
		finalSfxSource.clip = clip;
		// PlayOneShot lets repeated calls overlap on finalSfxSource instead of restarting one
		// another.
		finalSfxSource.PlayOneShot(clip);

	}
	public void StopSingle() {
		finalSfxSource.Stop();
	}
	public void StopMusic() {
		musicSource.Stop();
	}

	public void PlayMusic() {
		musicSource.Play();

	}

	public void PlaySingle(string target)
	{
		// Keys are matched exactly and case-sensitively; any other keyword, including null, falls
		// through to aaaSfxSource.
		switch (target)
		{
		case "air":
			airSfxSource.Play();
			break;
		case "bowling":
			bowlingSfxSource.Play();
			break;
		case "cloth":
			clothSfxSource.Play();
			break;
		case "crisp":
			crispSfxSource.Play();
			break;
		case "explode":
			explodeSfxSource.Play();
			break;
		case "glass":
			glassSfxSource.Play();
			break;
		case "juicy":
			juicySfxSource.Play();
			break;
		case "metal":
			metalSfxSource.Play();
			break;
		case "soft":
			softSfxSource.Play();
			break;
		case "wooden":
			woodenSfxSource.Play();
			break;
		case "coin":
			coinSfxSource.Play();
			break;

		default:
			aaaSfxSource.Play ();
			break;
		}
	}
		
	private void AdjustSettings(){
		// The stored settings mean on, so they are negated into mute flags.
		musicSource.mute = !prefs.GetMusicSettings();
		AdjustSfx(!prefs.GetSoundSettings());
	}

	/// <summary>
	/// musicSource is not touched here; music muting is set only in AdjustSettings.
	/// </summary>
	public void AdjustSfx(bool isMute){
		aaaSfxSource.mute = isMute;
		airSfxSource.mute = isMute;
		bowlingSfxSource.mute = isMute;
		clothSfxSource.mute = isMute;
		crispSfxSource.mute = isMute;
		explodeSfxSource.mute = isMute;
		glassSfxSource.mute = isMute;
		juicySfxSource.mute = isMute;
		metalSfxSource.mute = isMute;
		softSfxSource.mute = isMute;
		woodenSfxSource.mute = isMute;
		finalSfxSource.mute = isMute;
		coinSfxSource.mute = isMute;
	}
}

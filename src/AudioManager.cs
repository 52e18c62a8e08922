/*
 * Keeps a static Instance, set in Awake, through which each sound is played once on this object's
 * AudioSource. Awake caches that source, so the AudioSource must be added first, as Scene.build
 * does.
 */
using UnityEngine;

/// <summary>
/// Plays each game sound once on the AudioSource beside it.
/// </summary>
public class AudioManager : MonoBehaviour {

	/// <summary>
	/// The last AudioManager to wake replaces any earlier one.
	/// </summary>
	public static AudioManager Instance;

	public AudioClip power;
	public AudioClip diamond;
	public AudioClip hit;
	public AudioClip death;
	public AudioClip jump;
	public AudioClip slide;

	private AudioSource mSource;

	void Awake () {
		Instance = this;
		mSource = GetComponent<AudioSource> ();
	}

	public void PlayPower () {
		mSource.PlayOneShot (power);
	}

	public void PlayDiamond () {
		mSource.PlayOneShot (diamond);
	}

	public void PlayHit () {
		mSource.PlayOneShot (hit);
	}

	public void PlayDeath () {
		mSource.PlayOneShot (death);
	}

	public void PlayJump () {
		mSource.PlayOneShot (jump);
	}

	public void PlaySlide () {
		mSource.PlayOneShot (slide);
	}
}

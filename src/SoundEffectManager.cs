/*
 * Plays the countdown and nitro clips as one-shots on a single shared AudioSource, at fixed
 * volumes of 0.7 and 0.5.
 */
using UnityEngine;

public class SoundEffectManager : MonoBehaviour 
{
	[SerializeField]
	private AudioSource _audioSource;

	[SerializeField]
	private AudioClip _countDown;

    [SerializeField]
    private AudioClip _nitro;

	public void PlayCoundown()
	{
		PlaySound (_countDown, 0.7f);
	}

    public void PlayNitro() {

        PlaySound(_nitro, 0.5f);
    }

	private void PlaySound(AudioClip clip, float volume = 1.0f)
	{
		_audioSource.PlayOneShot (clip, volume);
	}
}

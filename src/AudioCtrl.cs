using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource.
/// </summary>
public class AudioCtrl : MonoBehaviour {

    public AudioSource source;

    public AudioClip bet;
    public AudioClip hold;
    public AudioClip error;
    public AudioClip winAll;
    public AudioClip double1;
    public AudioClip double2;
    public AudioClip seven;
    public AudioClip coin;
    public AudioClip card;
    public AudioClip warn;
    public AudioClip buttonClick;
    // One per prize-table row, indexed by prizeId.
    public AudioClip[] prize;

    public void play(AudioClip clip, float volume)
    {
        source.PlayOneShot(clip, volume);
    }

    public void click()
    {
        play(buttonClick, 1.0f);
    }
}

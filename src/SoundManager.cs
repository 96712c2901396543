/*
 * Plays clips as one-shots on the object's AudioSource, which other code reaches through current.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager current;

    public AudioClip clipDestroyBullet;
    public AudioClip clipEnemyDie;
    public AudioClip clipPlayerOnGround;
    public AudioClip clipPlayerFire;
    public AudioClip clipPlayerFireBulletL;
    public AudioClip clipPlayerFireBulletS;
    public AudioClip clipPlayerDie;

    private AudioSource audioSource;

    void Awake()
    {
        current = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        // A stored 1 under stateSound mutes; a missing key reads as 0, so sound plays by default.
        if (PlayerPrefs.GetInt(GameContext.stateSound) != 1)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}

/*
 * Keeps one AudioSource for background music alive across scene loads, and plays or pauses it by
 * the music setting stored in PlayerPrefs, where a stored 1 keeps the music silent.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {

    private int stateMusic;
    public AudioSource _as;
    private static BackgroundMusic mInstance;
    public static BackgroundMusic Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        
        // A second copy that wakes while an instance already exists destroys its own object, so
        // only the first one survives scene changes.
        if (mInstance)
            Destroy(gameObject);
        else
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        _as = gameObject.GetComponent<AudioSource>();
    }
	// Use this for initialization
	void Start () {
		
	}
    public void setMusic()
    {
        stateMusic = PlayerPrefs.GetInt(GameContext.stateMusic);
        if (stateMusic == 1)
        {
            _as.Pause();
        }
        else
        {
            _as.Play();
        }
    }
   
    public void PlayClip(AudioClip _clip)
    {
        StopMusic();
        _as.clip = _clip;
        PlayMusic();
    }
    public void StopMusic()
    {
        _as.Stop();
    }
    public void MuteMusic()
    {
        _as.Pause();
    }
    public void PlayMusic()
    {
        // GetInt returns 0 for a missing key, so music plays until the setting is saved as 1.
        stateMusic = PlayerPrefs.GetInt(GameContext.stateMusic);
        if (stateMusic != 1)
            _as.Play();
    }
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Lazily builds a persistent audio singleton. The first read of Instance creates a host object
 * with two child AudioSources, one for short shots and one for background music. On Start the
 * manager plays the configured music track.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager audioManager=null;
    public static  AudioManager Instance
    {
        get
        {
            if(audioManager == null)
            {
                // AddComponent runs Awake at once, which assigns audioManager and keeps the object
                // alive across scene loads; the two sources are created only on this path.
                audioManager = new GameObject("AudioManager").AddComponent<AudioManager>();
                audioSourceShot = new GameObject("audioSourceShot").AddComponent<AudioSource>();
                audioSourceShot.transform.SetParent(audioManager.transform);
                audioSourceBg= new GameObject("audioSourceBg").AddComponent<AudioSource>();
                audioSourceBg.transform.SetParent(audioManager.transform);
            }
            return audioManager;
        }
    }
    private static AudioSource  audioSourceShot,audioSourceBg;

    void Awake()
    {
        DontDestroyOnLoad(this);
        audioManager = this;
    }
    // Use this for initialization
    void Start()
    {
        PlayLong(Resources.Load<AudioClip>(Config.AudioClip.music));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void PlayShot(AudioClip _audioClip)
    {
       
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="_audioClip"></param>
    public void PlayLong(AudioClip _audioClip)
    {
        // Stopping first means a null clip leaves the music silent instead of still playing the
        // previous track.
        audioSourceBg.Stop();
        audioSourceBg.clip = _audioClip;
        if (audioSourceBg.clip != null)
        {
            audioSourceBg.Play();//播放音乐
        }
    }


    
}

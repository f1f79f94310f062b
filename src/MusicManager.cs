using UnityEngine;
using SonicBloom.Koreo;

/// <summary>
/// 播放关卡音乐，音乐事件驱动换色
/// </summary>
public class MusicManager : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // koreography 中 "ChangeColor" 事件的时间点触发场景换色
        Koreographer.Instance.RegisterForEvents("ChangeColor", GameManager.Instance.gameScene.ChangeColor);
    }

    public void PlayMusic()
    {
        audioSource.clip = Resources.Load<AudioClip>(Config.AudioClip.music);
        audioSource.loop = true;
        audioSource.Play();
    }

    public void ChangeColor(Color[] _color)
    {
        UIManager.Instance.GetUI<MusicUI>(Config.UIPrefab.MusicUI).SetColor(_color[0]);
    }
}

/*
 * Each frame reads the spectrum of this object's AudioSource and passes it to the music UI.
 */
using UnityEngine;

public class AudioVisualization : MonoBehaviour
{
    private AudioSource audio;
    public LineRenderer lineLeft;
    public LineRenderer lineRight;
    public GameObject cube;
    public Transform[] cubeTransformLeft;
    public Transform[] cubeTransformRight;
    private Vector3 cubePosLeft;
    private Vector3 cubePosRight;
    /// <summary>
    /// Unity requires the spectrum buffer length to be a power of two from 64 to 8192, so this
    /// gives 128 frequency bands.
    /// </summary>
    private float[] samples = new float[128];
    // Use this for initialization
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }
    public MusicUI musicUI
    {
        get
        {
            return UIManager.Instance.GetUI(Config.UIPrefab.MusicUI) as MusicUI;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The same array is refilled from channel 0 every frame.
        audio.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris);  
        musicUI.SetWidth(samples);
    }
}

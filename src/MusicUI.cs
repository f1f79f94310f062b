/*
 * Draws a 128-row audio spectrum as two mirrored columns of bars along the left and right edges of
 * the screen. Start finds the music AudioSource, clones the template bar twice per row with edge
 * anchors, and registers this panel with the UI manager. A short delayed call then runs Init,
 * which places the bars and starts a per-frame coroutine. That coroutine fills the shared samples
 * buffer from the audio and resizes every bar's width. SetColor recolours all bars while keeping
 * each row's existing alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MusicUI : BaseUI
{
    [SerializeField]
    new private AudioSource audio;
    private float height;
    [SerializeField]
    private GameObject Template;
    private bool inited = false;

    float[] samples = new float[128];
    RectTransform[] imageLeftArr = new RectTransform[128];
    RectTransform[] imageRightArr = new RectTransform[128];

    private void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
    // Use this for initialization
    void Start()
    {
        audio = GameManager.Instance.musicManager.GetComponent<AudioSource>();
        // One screen-height slice per row; at 1080 pixels this is 8.4375, and each bar is made
        // half that tall.
        height = Screen.height / 128f;
        UIManager.Instance.AddUI(Config.UIPrefab.MusicUI, this);

        Vector2 vLeft = new Vector2(0, 0.5f);
        Vector2 vRight = new Vector2(1, 0.5f);
        for (int i = 0; i < 128; i++)
        {
            imageLeftArr[i] = Instantiate(Template, Template.transform.parent).transform as RectTransform;
            imageLeftArr[i].gameObject.name = "left";
            imageLeftArr[i].anchorMin = vLeft;
            imageLeftArr[i].anchorMax = vLeft;
            imageLeftArr[i].pivot = vLeft;
            imageLeftArr[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height / 2);

            imageRightArr[i] = Instantiate(Template, Template.transform.parent).transform as RectTransform;
            imageRightArr[i].gameObject.name = "right";
            imageRightArr[i].anchorMin = vRight;
            imageRightArr[i].anchorMax = vRight;
            imageRightArr[i].pivot = vRight;
            imageRightArr[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height / 2);
        }
        // The method is found by its string name, so renaming Invok breaks this delayed start of
        // about 0.01 seconds.
        Invoke("Invok", 0.01f);
    }

    private void Invok()
    {
        Init();
    }

    public void Init()
    {
        inited = true;
        for (int i = 0; i < 128; i++)
        {
            imageLeftArr[i].gameObject.SetActive(true);
            imageRightArr[i].gameObject.SetActive(true);
            // Even rows step up and odd rows step down, so bars alternate outward from the centre;
            // e.g. with a slice height of 8 each half-step is 4, giving row 2 at y 8 and row 3 at
            // y -12. The x value is half the screen width times 1920 over the screen height; on
            // 1920x1080 that is 960 × 1.777… ≈ 1706.7.
            imageLeftArr[i].localPosition = new Vector3(-Screen.width / 2 * (1920 / (float)Screen.height), i * (i % 2 == 1 ? -height / 2 : height / 2), 0);
            imageRightArr[i].localPosition = new Vector3(Screen.width / 2 * (1920 / (float)Screen.height), i * (i % 2 == 1 ? -height / 2 : height / 2), 0);
        }

        StartCoroutine(StartAnimation());
    }

    public void SetWidth(float[] samples)
    {
        for (int i = 0; i < 128; i++)
        {
            // The width is the sample times 20000, so 0.005 gives 100. Values of 250 or more, e.g.
            // 0.02 giving 400, are swapped for a random integer from 150 to 249. The left and
            // right bars draw separate random values.
            imageLeftArr[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, samples[i] * 20000 >= 250 ? Random.Range(150, 250) : (samples[i] * 20000));
            imageRightArr[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, samples[i] * 20000 >= 250 ? Random.Range(150, 250) : (samples[i] * 20000));
        }
    }

    IEnumerator StartAnimation()
    {
        while (true)
        {
            // Unity requires this buffer's length to be a power of two between 64 and 8192. The
            // 128 entries here match the bar count, and the data is read from channel 0.
            audio.GetSpectrumData(samples, 0, FFTWindow.BlackmanHarris);
            SetWidth(samples);            

            // The loop never exits, so it resamples once per frame until the object is disabled or
            // destroyed.
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetColor(Color _color)
    {
        for (int i = 0; i < 128; i++)
        {
            // Only the left bar's alpha is read, and it is applied to both bars of the row.
            float a = imageLeftArr[i].GetComponent<Image>().color.a;
            imageLeftArr[i].GetComponent<Image>().color = new Color(_color.r, _color.g, _color.b, a);
            imageRightArr[i].GetComponent<Image>().color = new Color(_color.r, _color.g, _color.b, a);
        }
    }
}

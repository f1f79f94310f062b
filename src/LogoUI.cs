/*
 * Shows the logo while the target scene loads in the background, shaking its images on a loop.
 * Once loading is done and at least two seconds have passed, it pulls the images into three
 * groups. The loaded scene activates when that tween ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class LogoUI : MonoBehaviour {
    public string TargetSceneName = "Game";
    private AsyncOperation asyncOperation;  // 异步对象
    private Color[] colorArr = new Color[] { new Color(50f / 255, 1, 248f / 255), new Color(1, 50f / 255, 248f / 255) };
    [SerializeField]
    private Image[] img_ShakeArr;
    private Tweener[] tweenerArr = new Tweener[9];
    private float time=0;
    // Use this for initialization
    void Start() {
        for(int i = 0; i < img_ShakeArr.Length; i++) {
            img_ShakeArr[i].DOFade(1, 0.4f);
        }
        StartCoroutine(Shake());
        asyncOperation = SceneManager.LoadSceneAsync(TargetSceneName);
        // With activation held back, Unity stops reported progress at 0.9, so Update waits for 0.9
        // rather than 1.
        asyncOperation.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;
        if(asyncOperation.progress >= 0.9f && time>=2) {
            // Disabling the component stops Update, so ChangeScene runs only once.
            enabled = false;
            ChangeScene();
        }
    }
    private IEnumerator Shake() {
        while(true) {
            for(int i = 0; i < img_ShakeArr.Length; i++) {
                // Every 0.3 s each image gets a new shake tween; tweenerArr has nine slots,
                // matching the nine images ChangeScene indexes.
                tweenerArr[i] = img_ShakeArr[i].transform.DOShakePosition(0.3f, 1, 10, 90);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void ChangeScene() {
        StopAllCoroutines();
        for(int i = 0; i < tweenerArr.Length; i++) {
            tweenerArr[i].Kill();
        }
        // Images 1 and 2 move onto 0, 4 and 5 onto 3, and 7 and 8 onto 6, each over 0.5 s.
        img_ShakeArr[1].transform.DOMove(img_ShakeArr[0].transform.position, 0.5f);
        img_ShakeArr[2].transform.DOMove(img_ShakeArr[0].transform.position, 0.5f);
        img_ShakeArr[4].transform.DOMove(img_ShakeArr[3].transform.position, 0.5f);
        img_ShakeArr[5].transform.DOMove(img_ShakeArr[3].transform.position, 0.5f);
        img_ShakeArr[7].transform.DOMove(img_ShakeArr[6].transform.position, 0.5f);
        // Scene activation is allowed only after this last move completes.
        img_ShakeArr[8].transform.DOMove(img_ShakeArr[6].transform.position, 0.5f).onComplete = () => {
            asyncOperation.allowSceneActivation = true;
        };
    }
}

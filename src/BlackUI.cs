using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全屏黑色ui
/// </summary>
public class BlackUI : MonoBehaviour {
    [SerializeField]
    private Image[] imageArr;//黑色图片数组
    [SerializeField]
    private ParticleSystem particle;//黑色粒子
    
	// Use this for initialization
	void Start () {
        Init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void Init()
    {
        // Every image fades over two seconds after a two second delay; the last one's fade
        // destroys the whole screen.
        for (int i = 0; i < imageArr.Length; i++)
        {
            if (i == imageArr.Length-1)
            {
                imageArr[imageArr.Length - 1].DOFade(0, 2).SetEase(Ease.InQuad).SetDelay(2).onComplete = () =>//最后一阶段 渐变消失
                  {
                      Destroy(gameObject);
                  };
            }
            else
            {
                imageArr[i].DOFade(0, 2).SetDelay(2);//中间阶段，渐变消失
            }
        }
    }
}

/*
 * Death effect: on Start the camera shakes while a colored image fades out over one second. When
 * the fade ends, shaking stops, deadEvent is raised, and the panel is destroyed through the UI
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 体现角色死亡效果
/// </summary>
public class DeadEffectUI : BaseUI {
    //角色死亡事件
    public delegate void deadDelegate();
    /// <summary>
    /// Handlers must be attached within one second of Start, before the fade completes, or they
    /// will not be called.
    /// </summary>
    public event deadDelegate deadEvent;
    [SerializeField]
    private Image image;//带有颜色的图片

    private void Start()
    {
        Init();//初始化
    }

    private void Update()
    {
        
    }
    public void Init()
    {
        GameManager.Instance.cameraManager.SetCameraShake(true);//使摄像机震动
        image.DOFade(0, 1f).onComplete = () =>
         {
             GameManager.Instance.cameraManager.SetCameraShake(false);//完成时 摄像机关闭震动
             if (deadEvent != null)
             {
                 deadEvent();
             }
             UIManager.Instance.DestroyUI(Config.UIPrefab.DeadEffectUI);
         };//图片渐变消失
    }

}

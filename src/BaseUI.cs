/*
 * Base for panels that appear and disappear with optional DOTween animations applied to a child
 * named root. Show activates the object and then plays an entry tween. Hide plays an exit tween
 * and, when it completes, either deactivates the object or unregisters it from the UI manager and
 * destroys it. Passing None to either method means use the animation set in the inspector.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// ui基类，控制ui显示出现，控制ui动作效果
/// </summary>
public class BaseUI : MonoBehaviour
{
    [HideInInspector]
    public Transform root;//root根节点，有动画的节点
    public UIShowAnimation showAnimation;//显示动画
    public UIHideAnimation hideAnimation;//隐藏动画
    private void Awake()
    {
        // Transform.Find with a plain name searches direct children only.
        root = transform.Find("root");
    }
    /// <summary>
    /// 单独控制ui的显示
    /// </summary>
    /// <param name="_animation"></param>
    public virtual void Show(UIShowAnimation _animation = UIShowAnimation.None)
    {
        gameObject.SetActive(true);
        // If the inspector default is also None, no case matches and the panel appears with root
        // left as it is.
        if (_animation == UIShowAnimation.None)
        {
            _animation = showAnimation;
        }
        switch (_animation)
        {
            //左边--》移动到屏幕中间
            case (UIShowAnimation.LeftMoveToCenter):
                {
                    // Starts one and a half screen widths left of the origin. On a 1080-wide
                    // screen root moves from x = -1620 to x = 540 (center) over one second.
                    root.position = new Vector3(-Screen.width*3/2, Screen.height/2);
                    root.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 1f);
                    break;
                }
            //右边--》移动到屏幕中间
            case (UIShowAnimation.RightMoveToCenter):
                {
                    // Mirror of the left case: x = 1620 moving to 540 on a 1080-wide screen.
                    root.position = new Vector3(Screen.width * 3 / 2, Screen.height / 2);
                    root.DOMove(new Vector3(Screen.width / 2, Screen.height / 2), 1f);
                    break;
                }
            //无-》拉伸到发现
            case (UIShowAnimation.Scale):
                {
                    // Grows from zero to full size over one second.
                    root.localScale = Vector3.zero;
                    root.DOScale(1f, 1);
                    break;
                }
        }
    }
    /// <summary>
    /// 隐藏ui
    /// </summary>
    /// <param name="_animation"></param>
    /// <param name="_destroy"></param>
    public virtual void Hide(UIHideAnimation _animation = UIHideAnimation.None, bool _destroy = false)
    {
        // With both the argument and the default set to None, the panel hides at once.
        if (_animation == UIHideAnimation.None)
        {
            _animation = hideAnimation;
        }
        switch (_animation)
        {
            // Only this branch acts immediately. The others defer deactivation or destruction to
            // the tween's onComplete, so the object stays active during the one-second tween.
            case (UIHideAnimation.None):
                {
                    if (_destroy)
                    {
                        UIManager.Instance.RemoveUI(this);
                        Destroy(gameObject);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                }
            //中间-》移动到屏幕左边
            case (UIHideAnimation.CenterMoveToLeft):
                {
                    // Moves root back to the same off-screen point that LeftMoveToCenter starts
                    // from.
                    root.DOMove(new Vector3(-Screen.width * 3 / 2, Screen.height / 2), 1f).onComplete = ()=>{
                        if (_destroy)
                        {
                            UIManager.Instance.RemoveUI(this);
                            Destroy(gameObject);
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }
                    };
                    break;
                }
            //中间-》移动到屏幕右边
            case (UIHideAnimation.CenterMoveToRight):
                {
                    root.DOMove(new Vector3(Screen.width * 3 / 2, Screen.height / 2), 1f).onComplete = ()=>{
                        if (_destroy)
                        {
                            UIManager.Instance.RemoveUI(this);
                            Destroy(gameObject);
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }
                    };
                    break;
                }
            //拉伸-》无
            case (UIHideAnimation.Scale):
                {
                    root.DOScale(0, 1).onComplete=()=>
                    {
                        if (_destroy)
                        {
                            UIManager.Instance.RemoveUI(this);
                            Destroy(gameObject);
                        }
                        else
                        {
                            gameObject.SetActive(false);
                            // Scale is restored after hiding so that a later Show without the
                            // Scale animation does not leave root at zero size.
                            root.localScale = Vector3.one;
                        }
                    };
                    break;
                }
        }
    }
}

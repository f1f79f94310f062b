/*
 * Runs a two-tap tutorial. The first tap must land on the left half of the screen, and it mirrors
 * the mask and the pulsing finger horizontally. A later tap on the right half hides both. Unless
 * an AskUI is already showing, that tap opens one whose answers either switch on the key-assistant
 * objects and save the choice, or just close. In every case this UI is hidden and destroyed. Start
 * captures the indicator and its offset from the finger before the pulse coroutine begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelTeachUI : BaseUI
{
    [SerializeField]
    private Transform mask;
    [SerializeField]
    private GameObject finger;
    private Vector3 offset;

    private GameObject instruct;
    //点击区域的ui是否存在
    private bool clickLeft;
    private bool clickRight;

    private bool enable = true;

    // Use this for initialization
    void Start()
    {
        instruct = finger.transform.Find("pos").gameObject;
        instruct.transform.localScale = Vector3.zero;
        // The offset is stored so the pulse can follow the finger after it is moved or mirrored.
        offset = instruct.transform.position - finger.transform.position;
        StartCoroutine(Animation());
    }
    private void Update()
    {
        //玩家是否已经进行引导
        if (Input.GetMouseButtonDown(0))
        {
            if(Input.mousePosition.x < Screen.width / 2 && !clickLeft)
            {
                clickLeft = true;
                // Mirroring uses Screen.width - x, so a mask at x=200 on a 1080-wide screen moves
                // to x=880, and y is kept.
                mask.position = new Vector3(Screen.width - mask.position.x, mask.transform.position.y,0);
                finger.transform.position = new Vector3(Screen.width - finger.transform.position.x, finger.transform.position.y, 0);
                return;

            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            // This step requires clickLeft, so a right-half tap before the left step does nothing.
            // Setting clickRight stops the step from running twice.
            if(Input.mousePosition.x > Screen.width / 2 && clickLeft && !clickRight)
            {
                clickRight = true;
                mask.gameObject.SetActive(false);
                finger.SetActive(false);
                // If an AskUI is already active, no handlers are attached and the tutorial simply
                // closes.
                if(UIManager.Instance.GetUI(Config.UIPrefab.AskUI) == null || !UIManager.Instance.GetUI(Config.UIPrefab.AskUI).gameObject.activeSelf)
                {
                    UIManager.Instance.OpenUI<AskUI>(Config.UIPrefab.AskUI).Init("是否开启按键辅助模式");
                    UIManager.Instance.GetUI<AskUI>(Config.UIPrefab.AskUI).askEventNo += () =>
                    {
                        Hide(UIHideAnimation.None,true);

                    };
                    UIManager.Instance.GetUI<AskUI>(Config.UIPrefab.AskUI).askEventYes += () =>
                    {
                        PlayerPrefs.SetInt(Config.Setting.OpenKeyAssistant, 1);
                        foreach (GameObject item in GameManager.Instance.gameScene.keyAssistant)
                        {
                            item.SetActive(true);

                        }
                        Hide(UIHideAnimation.None,true);
                    };
        
                }
                else
                {
                    Hide(UIHideAnimation.None,true);
                }
            }
        }
    }
    IEnumerator Animation ()
    {
        while(true)
        {
            // The indicator is placed again on each cycle so the pulse tracks the finger's current
            // position, including after ChangePosition.
            instruct.transform.position = finger.transform.position + offset;
            instruct.transform.DOScale(2, 1);
            instruct.GetComponent<Image>().DOFade(0, 1).onComplete = () =>
            {
                // Resets the scale to zero and the alpha to full once the fade ends, ready for the
                // next pulse.
                instruct.transform.localScale = Vector3.zero;
                Color color = instruct.GetComponent<Image>().color;
                instruct.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1);
            };
            // The one-second wait matches the tween length, so a new pulse starts about when the
            // previous fade completes and resets.
            yield return new WaitForSeconds(1);
        }
    }
    //改变引导的位置
    public void ChangePosition(Vector3 _pos)
    {
        finger.transform.position = _pos;
    }
    /// <summary>
    /// UI隐藏
    /// </summary>
    public override void Hide(UIHideAnimation _animation = UIHideAnimation.None,bool _destroy = true)
    {
        base.Hide(_animation,_destroy);

    }
}

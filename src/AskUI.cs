/*
 * Yes/no prompt: Init sets the prompt text, and each button raises only its own event, then clears
 * both handlers and hides the panel immediately without destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskUI : BaseUI {
    [SerializeField]
    private Text tip;
    public delegate void askDelegate();
    public event askDelegate askEventYes;
    public event askDelegate askEventNo;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
    public void OnClickYes()
    {
        if (askEventYes != null)
        {
            askEventYes();
        }
        // Both events are cleared after either answer, so callers must subscribe again before each
        // new question or the next click raises nothing.
        askEventYes = null;
        askEventNo = null;
        Hide(UIHideAnimation.None,false);
    }
    public void OnClickNo()
    {
        if (askEventNo != null)
        {
            askEventNo();
        }
        askEventYes = null;
        askEventNo = null;
        Hide(UIHideAnimation.None,false);
    }
    public void Init(string _tip)
    {
        tip.text = _tip;
    }
}

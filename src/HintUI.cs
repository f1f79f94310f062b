using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintUI : BaseUI
{

    [SerializeField]
    private Transform gird;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CreatHint(string _hint)
    {
        GameObject hint = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/hint"), gird);
        hint.transform.SetParent(gird);
        hint.GetComponent<Text>().text = _hint;
        // The text stays fully visible for one second, then fades over one second; the instance is
        // destroyed only after the fade completes.
        hint.GetComponent<Text>().DOFade(0, 1).SetDelay(1).onComplete = ()=>
        {
            Destroy(hint);
        };
    }
}

/*
 * Spawns a text hint from a prefab under the grid, shows the given string, then fades it out and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintUI : BaseUI
{

    [SerializeField]
    private Transform grid;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CreateHint(string _hint)
    {
        GameObject hint = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/hint"), grid);
        hint.transform.SetParent(grid);
        hint.GetComponent<Text>().text = _hint;
        // The fade waits one second and then lasts one second, so each hint stays on screen for
        // about two seconds before it is destroyed.
        hint.GetComponent<Text>().DOFade(0, 1).SetDelay(1).onComplete = ()=>
        {
            Destroy(hint);
        };
    }
}

/*
 * Scrolls a pair of background tiles downward endlessly and lets callers cycle through the sprites
 * loaded from a Resources folder, starting at a random one. Start registers this panel with the UI
 * manager, loads the sprites and applies one to both tiles. Update moves both tiles each frame and
 * keeps them stacked exactly 1920 units apart. ChangeBackGround advances the index with
 * wrap-around and applies the new sprite to both tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背光ui，在ui最底层，用于设置背景属性
/// </summary>
public class BackGroundUI : BaseUI {
    [SerializeField]
    private Transform[] bgArr;//背景图数组
    private Sprite[] spriteArr;//背景图精灵
    private List<Sprite> spritesList = new List<Sprite>();
    private int index;//背景图下表

    private void Start()
    {
        //载入背景图
        UIManager.Instance.AddUI(Config.UIPrefab.BackGroundUI, this);
        spriteArr = Resources.LoadAll<Sprite>("Images/UI/BackGround");
        // The integer overload of Random.Range excludes its upper bound, so index lies in
        // 0..Length-1.
        index = Random.Range(0, spriteArr.Length);
        ApplyBackGround();
    }

    private void Update()
    {
        // Half a unit per second, scaled by frame time.
        float speed = Time.deltaTime / 2f;
        bgArr[0].transform.position -= new Vector3(0, speed, 0);
        bgArr[1].transform.position -= new Vector3(0, speed, 0);
        foreach (Transform item in bgArr)
        {
            // A tile more than 1920 local units below its origin jumps up two heights, e.g. y =
            // -1925 becomes 1915.
            if (item.transform.localPosition.y < -1920)
            {
                item.transform.localPosition += new Vector3(0, 1920 * 2, 0);
            }
        }
        // Whichever tile is higher is snapped to exactly 1920 above the other, so drift cannot
        // open a gap between them.
        if (bgArr[0].transform.position.y > bgArr[1].transform.position.y)
        {
            bgArr[0].transform.localPosition = new Vector3(0, 1920 + bgArr[1].transform.localPosition.y);
        }
        else
        {
            bgArr[1].transform.localPosition = new Vector3(0, 1920 + bgArr[0].transform.localPosition.y);
        }
    }
    //换背景图
    public void ChangeBackGround()
    {
        // Wraps back to the first sprite after the last.
        index++;
        if (index>=spriteArr.Length)
        {
            index = 0;
        }
        ApplyBackGround();
    }
    //应用背景图
    private void ApplyBackGround()
    {
        foreach (Transform item in bgArr)
        {
            item.GetComponent<Image>().sprite = spriteArr[index];
        }
    }
}

/*
 * Makes a trail behind a sprite by cloning it into count progressively smaller copies that follow
 * its position and rotation after a delay. Start tints the sprite, clones it, strips this script
 * and any Patrol component from the clones, and parents them beside the original. Each frame,
 * Update starts a coroutine that moves the copies to the current pose one after another.
 * ChangeColor cycles the original and every copy through three colors.
 */
using System.Collections;
using UnityEngine;
public class Trailing : MonoBehaviour{
    private Transform[] childArr; //子节点数组  
    [Header("个数")]
    public int count = 2;//子节点个数  
    [Header("延时")]
    public float delayTime = 0.3f; //延时时间  
    [Header("大小间隔")]
    public float scaleInterval = 0.2f; //大小间隔  
    private Color[] colorArr = new Color[3] { new Color(255f / 255, 45 / 255f, 162 / 255f), new Color(1f, 116 / 255f, 195 / 255f), new Color(1, 184 / 255f, 1f) };//颜色数组  
    private int colorIndex;//颜色数组下标
    private System.Collections.Generic.List<SpriteRenderer> spriteList = new System.Collections.Generic.List<SpriteRenderer>();
    private void Awake(){
    }
    void Start(){
        GetComponent<SpriteRenderer>().color = colorArr[colorIndex];
        childArr = new Transform[count];
        for (int i = 0; i < count; i++){
            childArr[i] = Instantiate(gameObject).transform;
            // Instantiate copies this component too. Without removing it, each clone would run
            // Start and spawn clones of its own.
            Destroy(childArr[i].GetComponent<Trailing>());
            if (childArr[i].GetComponent<Patrol>() != null)
            {
                Destroy(childArr[i].GetComponent<Patrol>());
            }
        }
        spriteList.Add(GetComponent<SpriteRenderer>());
        for (int i = 0; i < childArr.Length; i++){
            childArr[i].SetParent(this.transform.parent);  //保持相同父物体  
            childArr[i].position = this.transform.position;  //设置相同位置  
            // With the defaults of 0.2 and count 2, the copies are 0.8 and 0.6 of this scale. If
            // count times scaleInterval reaches 1, the last copy has zero or negative scale.
            childArr[i].transform.localScale = this.transform.localScale * (1 - scaleInterval * (i + 1));  //设置大小间隔  
            spriteList.Add(childArr[i].GetComponent<SpriteRenderer>());
        }
        Init();
    }

    // Update is called once per frame  
    void Update(){
        // A new coroutine starts every frame, so many overlap. Each snapshots the pose from its
        // own frame, so copy i shows the pose from about (i+1) × delayTime earlier.
        StartCoroutine(SetTrans()); //进行位置点赋值，即进行协程操作   
    }

    public void Init()
    {
    }

    //进行位置点赋值，即协程
    IEnumerator SetTrans(){
        Vector3 pos = this.transform.position;
        Vector3 rotate = this.transform.eulerAngles;
        foreach (var item in childArr){
            // The wait comes before each assignment, so with defaults the copies lag by 0.3 s and
            // 0.6 s.
            yield return new WaitForSeconds(delayTime);
            item.position = pos;
            item.eulerAngles = rotate;
        }
    }
    public void ChangeColor()
    {
        // Wraps to the first color after the third.
        colorIndex++;
        if (colorIndex >= colorArr.Length)
        {
            colorIndex = 0;
        }
        foreach (var item in spriteList)
        {
            item.color = colorArr[colorIndex];
        }
    }
}

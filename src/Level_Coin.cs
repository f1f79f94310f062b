/*
 * Spawns gold pickups at the listed local positions under this object and later destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level_Coin : MonoBehaviour
{
    public Vector2[] posArr;
    public List<GameObject> objList = new List<GameObject>();
    // Use this for initialization
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }
    public void Init() {
        for(int i = 0; i < posArr.Length; i++) {
            var coin = Instantiate(Resources.Load<GameObject>(Config.Prefab.Prop + "gold"));
            coin.transform.SetParent(transform);
            // Each coin gets adsorbent set on with an adsorbentDistance of 3.
            coin.GetComponent<Prop>().adsorbent = true;
            coin.GetComponent<Prop>().adsorbentDistance = 3;
            coin.transform.localPosition = posArr[i];
            objList.Add(coin);
        }
    }
    public void End() {
        // Walking backwards lets RemoveAt run inside the loop without skipping entries, and the
        // list ends empty for the next Init.
        for(int i = objList.Count - 1; i >= 0; i--) {
            Destroy(objList[i]);
            objList.RemoveAt(i);
        }
    }

}

using UnityEngine;

/// <summary>
/// 一组障碍物，飞机进入关卡时开启子物体
/// </summary>
public class Unit : MonoBehaviour
{
    public void Init()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}

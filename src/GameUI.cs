using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 游戏界面：显示金币，播放收集金币的动画
/// </summary>
public class GameUI : BaseUI
{
    [SerializeField]
    private Text txtGold;//金币数量
    [SerializeField]
    private GameObject coin;//飞行金币模板（隐藏的Image）

    void Update()
    {
        txtGold.text = GameManager.Instance.Gold.ToString();
    }
    /// <summary>
    /// 一枚金币从_pos飞到金币数量处；_add时落地后金币+1
    /// </summary>
    public void CollectGold(Vector3 _pos, bool _add)
    {
        GameObject gold = Instantiate(coin, coin.transform.parent);
        gold.SetActive(true);
        gold.transform.position = _pos;
        gold.transform.DOMove(txtGold.transform.position, 0.5f).onComplete = () =>
        {
            Destroy(gold);
            if (_add)
            {
                GameManager.Instance.Gold += 1;
            }
        };
    }
}

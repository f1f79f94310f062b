using UnityEngine;

/// <summary>
/// 休息关：宝箱和金币
/// </summary>
public class LevelRest : MonoBehaviour
{
    [SerializeField]
    private GameObject treasureBox;//宝箱（RandomTreasureBox）
    [SerializeField]
    private Level_Coin levelCoin;

    public void SetTreasureBoxState(bool _state)
    {
        treasureBox.SetActive(_state);
    }

    /// <summary>
    /// 重新摆放金币
    /// </summary>
    public void Init()
    {
        levelCoin.End();
        levelCoin.Init();
    }
}

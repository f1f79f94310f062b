/*
 * Places a text label three units above a level's start line. It shows the level number, or for
 * rest areas a localized hint or a challenge count.
 */
using UnityEngine;
using I2.Loc;

public class LevelText : MonoBehaviour {
    public TextMesh textMesh;
    private Level level;
    // Use this for initialization
    void Start() {
        
    }
    public void Init(Level _level) {
        level = _level;
        transform.SetParent(_level.transform);
        transform.position = _level.startLine.transform.position + new Vector3(0, 3, 0);
        // 120 is the default size; Refresh shrinks it to 45 only for hints.
        textMesh.fontSize = 120;
        if(_level.isRest)
            Refresh();
        else
            textMesh.text = "Level" + _level.levelIndex;
    }
    public void Refresh() {
        if(level == GameManager.Instance.levelManager.levelRestT) {
            // Up to index 14 the upper rest label shows a per-level localized hint at size 45.
            // Above that it shows the challenge term with X replaced by playTimesThisLevel, so 3
            // plays put 3 in the text.
            if(GameManager.Instance.levelManager.currLevelIndex <= 14) {
                textMesh.text = LocalizationManager.GetTermTranslation(Tools.GetLevelHintWithIndex(GameManager.Instance.levelManager.currLevelIndex));
                textMesh.fontSize = 45;
            }
            else {
                textMesh.text = LocalizationManager.GetTermTranslation("第X次挑战").Replace("X", GameManager.Instance.playTimesThisLevel.ToString());
            }

        }
        else if(level == GameManager.Instance.levelManager.levelRestD) {
            if(GameManager.Instance.levelManager.currLevelIndex <= 14) {
                textMesh.text = LocalizationManager.GetTermTranslation(Tools.GetLevelHintWithIndex(GameManager.Instance.levelManager.currLevelIndex));
                textMesh.fontSize = 45;
            } else {
                textMesh.text = LocalizationManager.GetTermTranslation("第X次挑战").Replace("X", GameManager.Instance.playTimesThisLevel.ToString());
            }
        }
    }
    // Update is called once per frame
    void Update() {

    }
    public void ChangeColor(Color _color) {
        // Only the colour changes; the text keeps its current alpha.
        textMesh.color = new Color(_color.r, _color.g, _color.b, textMesh.color.a);
    }
}

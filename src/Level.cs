/*
 * Each level segment plays one of four roles. It tells them apart by comparing itself with the
 * level manager's current, boss, upper rest (levelRestT) and lower rest (levelRestD) levels. Init
 * stacks the segment against the others by their start and end lines and adds its label. The start
 * line's enter event then drives the role's gameplay: starting the first run, spawning the rest
 * area, moving the respawn point and saving progress. The segment also forwards collider flags and
 * palette changes to its child obstacles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class Level : MonoBehaviour
{
    public LevelText levelText;
    [HideInInspector]
    public int levelIndex;
    [HideInInspector]
    public Transform startLine;
    [HideInInspector]
    public Transform endLine;
    [HideInInspector]
    public float levelHeight;
    [HideInInspector]
    public float levelCenterToTop;
    [HideInInspector]
    public float levelCenterToBottom;
    public bool isRest;
    public List<Obstacle> obstacleList = new List<Obstacle>();
    public List<Unit> unitList = new List<Unit>();
    private List<Trailing> trailingList = new List<Trailing>();


    private void Awake() {
        startLine = transform.Find("startLine");
        endLine = transform.Find("endLine");
        // The lists are filled once here, so objects added later are not included;
        // GetComponentsInChildren without arguments also skips inactive children.
        foreach(var o in transform.GetComponentsInChildren<Obstacle>()) {
            obstacleList.Add(o);
        }
        
        foreach(var o in transform.GetComponentsInChildren<Unit>()) {
            unitList.Add(o);
        }
        foreach(var o in transform.GetComponentsInChildren<Trailing>()) {
            trailingList.Add(o);
        }
    }
    private void Start() {
        // Subscribed here and removed in OnDestroy, so both lines must carry StartLine and EndLine
        // components.
        startLine.GetComponent<StartLine>().shipEnter += ShipEnter;
        endLine.GetComponent<EndLine>().shipExit += ShipExit;
    }
    private void ShipEnter() {
        if(this == GameManager.Instance.levelManager.currLevel) {//进入飞机关卡
            GameManager.Instance.levelManager.CreateLevelRest();
            CreatePassParticle();
            // The start line stops being a trigger once the ship has entered, so it becomes a
            // solid collider.
            startLine.GetComponent<StartLine>().boxCollider.isTrigger = false;
            //开启子物体
            foreach(var unit in unitList) {
                unit.Init();
            }
            // Boss units are initialised here too, because Init deactivates the boss segment's
            // start line.
            foreach(var unit in GameManager.Instance.levelManager.bossLevel.unitList) {
                unit.Init();
            }
            // This block runs only on the first entry into the initial level; BeginGame is set at
            // its end, so later entries skip it.
            if(levelIndex == GameManager.Instance.levelManager.initLevelIndex && !Config.Game.BeginGame) {//第一次进入飞机关卡
                UIManager.Instance.GetUI(Config.UIPrefab.GameUI).gameObject.SetActive(true);
                GameManager.Instance.levelManager.levelRestD.gameObject.SetActive(true);
                GameManager.Instance.levelManager.levelRestD.startLine.GetComponent<BoxCollider2D>().isTrigger = false;
                GameManager.Instance.GameStart_CallBack();
                // Invincibility is switched off 0.05 s later through the coroutine below, not at
                // once.
                StartCoroutine(SetInvincible(0.05f));
                // The respawn point sits half a player height above the lower rest area's start
                // line, e.g. a line at -20 with height 2 gives y = -19.
                GameManager.Instance.levelManager.birthPoint.position = new Vector3(0, GameManager.Instance.levelManager.levelRestD.startLine.position.y + GameManager.Instance.player.height / 2f, 0);
                Destroy(GameManager.Instance.gameScene.title);
                Config.Game.BeginGame = true;
            }
            if(levelIndex == 0) {//打开引导玩法
                    UIManager.Instance.OpenUI(Config.UIPrefab.LevelTeachUI, UIShowAnimation.None);
            }     
        }
        else if(this == GameManager.Instance.levelManager.levelRestT) {//进入Rest关卡
            // From the rest area on, respawns sit half a player height above the boss segment's
            // end line.
            GameManager.Instance.levelManager.birthPoint.position = new Vector3(0, GameManager.Instance.levelManager.bossLevel.endLine.position.y + GameManager.Instance.player.height / 2f, 0);
            startLine.GetComponent<StartLine>().boxCollider.isTrigger = false;
            GameManager.Instance.levelManager.NewLevel();
            GameManager.Instance.player.SetInvincible(false);
            GameManager.Instance.player.SetHeadLights(false);
            //通关玩家数据处理
            if(levelIndex > PlayerPrefs.GetInt(Config.PlayerPrefs.PlayerLevel) || (levelIndex == PlayerPrefs.GetInt(Config.PlayerPrefs.PlayerLevel)) && (GameManager.Instance.gameTime < PlayerPrefs.GetFloat(Config.PlayerPrefs.GameTime, GameManager.Instance.gameTime))) {
                PlayerPrefs.SetInt(Config.PlayerPrefs.PlayerLevel, levelIndex);
                // Time is cut to two decimals: 12.3456 becomes 1234 / 100 = 12.34.
                PlayerPrefs.SetFloat(Config.PlayerPrefs.GameTime, (int)(GameManager.Instance.gameTime * 100) / 100f);
                PlayerPrefs.SetInt(Config.PlayerPrefs.DeadTimes, GameManager.Instance.player.deadTimes);
            }

            GetComponent<LevelRest>().SetTreasureBoxState(true);
            GetComponent<LevelRest>().Init();
            levelText.textMesh.GetComponent<MeshRenderer>().enabled = true;
        }
        else if(this == GameManager.Instance.levelManager.levelRestD) {
            levelText.textMesh.GetComponent<MeshRenderer>().enabled = true;
        }
    }
    private IEnumerator SetInvincible(float _time) {
        yield return new WaitForSeconds(_time);
        GameManager.Instance.player.SetInvincible(false);
    }
    /// <summary>
    /// Leaving the current level drops invincibility; leaving either rest area sets its treasure
    /// box state to false.
    /// </summary>
    private void ShipExit() {
        if(this == GameManager.Instance.levelManager.currLevel) {
            GameManager.Instance.player.SetInvincible(false);
        }
        else if(this == GameManager.Instance.levelManager.levelRestT) {
            GetComponent<LevelRest>().SetTreasureBoxState(false);
        }
        else if(this == GameManager.Instance.levelManager.levelRestD) {
            GetComponent<LevelRest>().SetTreasureBoxState(false);
        }

    }
    private void CreatePassParticle() {
        var particle = Instantiate(Resources.Load<GameObject>(Config.Prefab.PassParticle), transform);
        // The burst appears at the ship's x and at the start line's height, parented to this
        // level.
        particle.transform.position = new Vector3(GameManager.Instance.player.transform.position.x, startLine.position.y, 0);
    }

    private void OnDestroy() {
        startLine.GetComponent<StartLine>().shipEnter -= ShipEnter;
        endLine.GetComponent<EndLine>().shipExit -= ShipExit;
    }
    //初始化关卡
    public void Init() {
        levelIndex = GameManager.Instance.levelManager.currLevelIndex;    
        // Example: centre at y 0, start line at -10 and end line at 15 give levelCenterToBottom
        // 10, levelCenterToTop 15 and levelHeight 25.
        levelCenterToTop = Mathf.Abs(transform.position.y - endLine.transform.position.y);
        levelCenterToBottom = Mathf.Abs(transform.position.y - startLine.transform.position.y);
        levelHeight = Mathf.Abs(startLine.position.y - endLine.position.y);
        if(this == GameManager.Instance.levelManager.currLevel) {
            // With the start line below the centre, adding levelCenterToBottom puts it on the
            // target height. The first level's start line goes to the top edge of the camera view
            // (camera y plus orthographicSize); later levels start on the upper rest area's end
            // line.
            transform.position = new Vector2(0, levelIndex == GameManager.Instance.levelManager.initLevelIndex && !Config.Game.BeginGame ? Camera.main.transform.position.y + Camera.main.orthographicSize + levelCenterToBottom : GameManager.Instance.levelManager.levelRestT.endLine.transform.position.y + levelCenterToBottom);//第一关卡显示在相机外正上方;
            gameObject.name = "Level_" + GameManager.Instance.levelManager.currLevelIndex;
            endLine.gameObject.SetActive(false);
        }
        else if(this == GameManager.Instance.levelManager.bossLevel) {
            // The boss and rest segments are placed from other segments' line positions, so those
            // must be placed first. The boss goes on the current level's end line, and the upper
            // rest on the boss end line.
            transform.position = new Vector2(0, GameManager.Instance.levelManager.currLevel.endLine.transform.position.y + levelCenterToBottom);
            gameObject.name = "Boss_" + GameManager.Instance.levelManager.currLevelIndex;
            startLine.gameObject.SetActive(false);
            startLine.GetComponent<SpriteRenderer>().enabled = false;
        }
        else if(this == GameManager.Instance.levelManager.levelRestT) {
            transform.position = new Vector2(0, GameManager.Instance.levelManager.bossLevel.endLine.transform.position.y + levelCenterToBottom);
            startLine.GetComponent<BoxCollider2D>().isTrigger = true;
            gameObject.name = "Rest";
            isRest = true;
        }
        else if(this == GameManager.Instance.levelManager.levelRestD) {
            // The lower rest is hidden only before the game has begun on the initial level index;
            // ShipEnter activates it then.
            gameObject.SetActive(!(GameManager.Instance.levelManager.currLevelIndex == GameManager.Instance.levelManager.initLevelIndex && !Config.Game.BeginGame));
            // Subtracting levelCenterToTop puts this segment's end line on the current level's
            // start line, directly below it.
            transform.position = new Vector2(0, GameManager.Instance.levelManager.currLevel.startLine.transform.position.y - levelCenterToTop);
            gameObject.name = "Rest";
            isRest = true;
        }
        CreateText();
    }

    private void CreateText() {
        if(this == GameManager.Instance.levelManager.bossLevel) {
            return;
        }
        // One label is reused across Init calls and is created only when none exists yet; the boss
        // segment gets none.
        if(levelText == null)
            levelText = Instantiate(Resources.Load<GameObject>(Config.Path.levelText)).GetComponent<LevelText>();
        levelText.Init(this);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    //销毁所有双屏子物体碰撞体
    public void DestroyColliders() {
        foreach(var obs in obstacleList) {
            obs.DestroyColliders();
        }
    }
    
    /// <summary>
    /// This and the following setters pass one flag to every obstacle collected in Awake.
    /// </summary>
    public void SetCollidersTouchDead(bool _touchDead) {
        foreach(var obs in obstacleList) {
            obs.setTouchDead(_touchDead);
        }
    }

    public void SetCollidersCrossLight(bool  _crossLight) {
        foreach(var obs in obstacleList) {
            obs.setCrossLight(_crossLight);
        }
    }

    public void SetCollidersPlayerCross(bool _playerCross) {
        foreach(var obs in obstacleList) {
            obs.setPlayerCross(_playerCross);
        }
    }

    public void SetCollidersEnable(bool _enable) {
        foreach(var obs in obstacleList) {
            obs.setColliderEnable(_enable);
        }
    }

    public void PlayerInvincible() {
        if(!GameManager.Instance.player.invincible)
            return;
    }
    public delegate void shipDelegate();

    public void ChangeColor(Color[] _color) {
        if(obstacleList != null) {
            foreach(var obs in obstacleList) {
                // Null entries in the obstacle list are skipped.
                if(obs != null) {
                    obs.ChangeColor(_color);
                }
            }
        }
        foreach(var t in trailingList) {
            t.ChangeColor();
        }
        Color levelColor = _color[0];
        // Both lines take the first colour but keep their own alpha.
        startLine.GetComponent<SpriteRenderer>().color = new Color(levelColor.r, levelColor.g, levelColor.b, startLine.GetComponent<SpriteRenderer>().color.a);
        endLine.GetComponent<SpriteRenderer>().color = new Color(levelColor.r, levelColor.g, levelColor.b, endLine.GetComponent<SpriteRenderer>().color.a);
        if(levelText!=null) {
            levelText.ChangeColor(levelColor);
        }
    }   
}

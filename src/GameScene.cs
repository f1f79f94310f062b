/*
 * Holds scene-wide visuals: the wall pair, key helper icons, the invincibility particle and the
 * colour palette. Obstacle breaks spawn short-lived particle bursts tinted with the current
 * palette colour. Koreographer events step through the palette and push the new colours to walls,
 * levels, the player trail and the music manager. Update spins the key icons, and OpenKeyAssistant
 * gives them a brief pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DG.Tweening;
using SonicBloom.Koreo;

public class GameScene : MonoBehaviour {
    [HideInInspector]
    public Color[] colors;
    [SerializeField]
    public GameObject[] wallArr = new GameObject[2];
    [HideInInspector]
    public ParticleSystem InvincibleParticle;
    [HideInInspector]
    public Transform cameraTarget;
    [HideInInspector]
    public GameObject title;
    public GameObject[] keyAssistant;
    public Level_Coin levelCoin;
    private int colorIndex;
    private float keyInitScale;

    private void Awake() {
        title = Instantiate(Resources.Load<GameObject>(Config.Prefab.Title));
        cameraTarget = transform.Find("CameraTarget");
        colors = Tools.HexToColor(Config.colors);
        InvincibleParticle = GameObject.Find("ParticleSystem").transform.Find("InvincibleParticle").GetComponent<ParticleSystem>();
        // Only the first icon's x scale is stored, and OpenKeyAssistant uses it as the base size
        // for every icon.
        keyInitScale = keyAssistant[0].transform.localScale.x;
    }
    // Use this for initialization
    void Start() {

    }
    public void Init() {

    }
    // Update is called once per frame
    void Update() {
        // Needs at least two entries in keyAssistant; the two icons turn at 25 degrees per second
        // in opposite directions.
        if(keyAssistant[0].activeSelf) {
            keyAssistant[0].transform.Rotate(new Vector3(0, 0, Time.deltaTime * 25));
        }
        if(keyAssistant[1].activeSelf) {
            keyAssistant[1].transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 25));
        }
    }
    public void SetWallTrigger(bool _trigger) {
        foreach(var wall in wallArr) {
            wall.GetComponent<Collider2D>().isTrigger = _trigger;
        }
    }
    public void ObstacleBreak(Vector3 _pos,Sprite _sprite,Rigidbody2D _rigi) {
        Transform particle = Instantiate(Resources.Load<GameObject>(Config.Prefab.ObstacleParticle)).transform;
        particle.transform.position = _pos;
        particle.transform.localEulerAngles = new Vector3(0, 0, 0);
        // Speed is random between half and one and a half times the body's vertical velocity, so a
        // velocity of 8 gives 4 to 12.
        particle.GetComponent<ParticleSystem>().startSpeed = Random.Range(_rigi.velocity.y * 0.5f, _rigi.velocity.y * 1.5f);
        particle.GetComponent<ParticleSystem>().startColor = GetCurrColor();
        particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetTexture("_MainTex", _sprite.texture);
        particle.SetParent(transform);
        StartCoroutine(destroy_ObstacleParticle(particle.gameObject));
        // Only a body tagged as the player starts the slowdown coroutine, and it runs on this
        // component.
        if(_rigi.gameObject.tag == Config.Tag.Player) {
            StartCoroutine(GameManager.Instance.player.SlowSpeed(1));
        }
    }
    public void ObstacleBreak(Vector3 _pos) {
        Transform particle = Instantiate(Resources.Load<GameObject>(Config.Prefab.ObstacleParticle)).transform;
        particle.transform.position = _pos;
        particle.transform.localEulerAngles = Vector3.zero;
        // This lighter burst uses a 0.8 scale and a 0.2 start size, and it is not parented to the
        // scene.
        particle.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        particle.GetComponent<ParticleSystem>().startSize = 0.2f;
        particle.GetComponent<ParticleSystem>().startColor = GetCurrColor();
        StartCoroutine(destroy_ObstacleParticle(particle.gameObject));
    }
    private IEnumerator destroy_ObstacleParticle(GameObject _particle) {
        yield return new WaitForSeconds(2);
        // Reading Renderer.material gives the object its own material copy, which destroying the
        // GameObject does not free, so that copy is destroyed first.
        Destroy(_particle.GetComponent<Renderer>().material);
        Destroy(_particle);
    }
    public void ChangeColor(KoreographyEvent evt) {
        // The index wraps to the start of the palette: with four colours, index 3 steps to 0
        // rather than 4.
        colorIndex++;
        if(colorIndex >= colors.Length)
            colorIndex = 0;
        Color[] color = Tools.GetTwoColor(colors, colorIndex);
        Color cameraColor = color[0];
        foreach(var wall in wallArr) {
            // Walls take the first returned colour but keep their own alpha.
            wall.GetComponent<SpriteRenderer>().color = new Color(cameraColor.r, cameraColor.g, cameraColor.b, wall.GetComponent<SpriteRenderer>().color.a);
            wall.GetComponent<SideWall>().ShowLaser(cameraColor);
        }
        GameManager.Instance.levelManager.ChangeColor(color);
        GameManager.Instance.player.TrailParticle1.startColor = cameraColor;
        GameManager.Instance.musicManager.ChangeColor(color);
    }
    public Color GetCurrColor() {
        return colors[colorIndex];
    }
    public void SetInvincibleParticle(bool _enable = true) {
        if(_enable) {
            InvincibleParticle.Play();
        }
        else {
            InvincibleParticle.Stop();
        }
    }
    public void ResetCameraTargetPostion() {
        // The target sits CameraDistance above the player's height, with x and z at zero.
        cameraTarget.position = new Vector3(0, GameManager.Instance.player.transform.position.y + Config.SettingName.CameraDistance, 0);
    }
    public void OpenKeyAssistant(int _index) {
        // Hidden icons are skipped. With an initial scale of 1, an icon grows to 1.2 in 0.1 s,
        // then shrinks back to 1 in another 0.1 s.
        if(!keyAssistant[_index].activeSelf)
            return;
        keyAssistant[_index].transform.DOScale(keyInitScale * 1.2f, 0.1f).onComplete = () => {
            keyAssistant[_index].transform.DOScale(keyInitScale, 0.1f);
        };
    }
}

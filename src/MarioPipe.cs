/*
 * Animates a pipe plant: two looping coroutines run side by side, one swapping which of two flower
 * objects is visible every half second, the other tweening the flower out to flowerPos and back
 * with pauses.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MarioPipe : MonoBehaviour
{
    [SerializeField] Transform flower;
    /// <summary>
    /// Needs at least two entries, and only indexes 0 and 1 are toggled.
    /// </summary>
    [SerializeField] GameObject[] flowerArr;
    [SerializeField] Vector2 flowerPos;
    public float moveTime = 2.5f;
    public float stayTime = 0.8f;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init()
    {
        StartCoroutine(ChangeFlower());
        StartCoroutine(MoveFlower());
    }

    IEnumerator ChangeFlower()
    {
        while (true)
        {
            flowerArr[0].SetActive(true);
            flowerArr[1].SetActive(false);
            yield return new WaitForSeconds(0.5f);
            flowerArr[0].SetActive(false);
            flowerArr[1].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator MoveFlower()
    {
        while (true)
        {
            flower.DOLocalMove(flowerPos, moveTime).SetEase(Ease.Linear);
            // Waits out the tween before the stay pause so the flower holds at flowerPos; one full
            // cycle by default is 2*(2.5+0.8)=6.6 seconds.
            yield return new WaitForSeconds(moveTime);
            yield return new WaitForSeconds(stayTime);
            flower.DOLocalMove(Vector3.zero, moveTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(moveTime);
            yield return new WaitForSeconds(stayTime);
        }
    }
}

/*
 * Displays a waiting spinner with two masks turning in opposite directions. Their child pieces are
 * reset to zero world rotation every frame, so only the masks appear to turn. While the object is
 * enabled, a coroutine starts a one-second linear 60-degree DOTween turn on each mask every
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WaitUI : MonoBehaviour {

    private Transform sideMask;
    private Transform outSideMask;
    private Transform side;
    private Transform outSide;

    private Coroutine coroutine;

	private void Awake()
	{
        sideMask = transform.Find("sideMask");
        outSideMask = transform.Find("outSideMask");
        side = transform.Find("sideMask/side");
        outSide = transform.Find("outSideMask/outSide");

    }

    private void OnEnable()
	{
        // Stopping any earlier loop keeps repeated enabling from running two loops at once.
        if (coroutine != null) 
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(Animation());
	}

	private void OnDisable()
	{
        if (coroutine != null)
            StopCoroutine(coroutine);
    }

	private IEnumerator Animation()
	{
        while(true)
		{
            // Each target angle is taken from the current angle, so the turns add up step after
            // step.
            sideMask.DOLocalRotate(new Vector3(0, 0, sideMask.localEulerAngles.z + 60), 1).SetEase(Ease.Linear);
            outSideMask.DOLocalRotate(new Vector3(0, 0, outSideMask.localEulerAngles.z - 60), 1).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1);
        }
    }

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        side.eulerAngles = Vector3.zero;
        outSide.eulerAngles = Vector3.zero;
    }
}

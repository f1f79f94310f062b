using UnityEngine;

/// <summary>
/// Has no behaviour; the trail copies are driven from Trailing.
/// </summary>
public class TrailingChild : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

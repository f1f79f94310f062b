using DG.Tweening;
using UnityEngine;

/// <summary>
/// Has no behaviour yet beyond being attachable to an object.
/// </summary>
public class RandomTreasureBox : MonoBehaviour
{
   
    // Start is called before the first frame update
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
        
    }

  
}

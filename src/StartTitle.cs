/*
 * When the player enters its 2D trigger, it spawns the title particle prefab at its own position,
 * tinted with particleColor, then destroys itself.
 */
using UnityEngine;

public class StartTitle : MonoBehaviour
{

    private GameObject titleParticle;
    [SerializeField]
    private Color particleColor = Color.white;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Colliders with any other tag are ignored.
        if (collision.tag != Config.Tag.Player)      
            return;
        
        titleParticle = Instantiate(Resources.Load<GameObject>(Config.Prefab.titleParticle) , transform.parent);
        titleParticle.GetComponent<ParticleSystem>().startColor = particleColor;
        titleParticle.transform.position = transform.position;
        Destroy(this.gameObject);
    }
}

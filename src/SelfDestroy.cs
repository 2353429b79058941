/*
 * Destroys its GameObject after the particle system's duration when one is attached, or at any
 * time through destroyIn.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{ 
    private ParticleSystem particlComp;

    // Start is called before the first frame update
    void Start()
    {
        if(transform.GetComponent<ParticleSystem>())
        { particlComp = transform.GetComponent<ParticleSystem>(); }
    }

    // Update is called once per frame
    void Update()
    {
        if (particlComp)
        {
            Destroy(gameObject, particlComp.duration);
        }
    }
    // Noņemt objektu pēc noteikta laika.
    public void destroyIn(float time = 0)
    { Destroy(gameObject, time); }
}

/*
 * Destroys its own GameObject once the attached particle system has no live particles; without one
 * it stays.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{

    ParticleSystem ps;


    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (ps && !ps.IsAlive())
        {
            Destroy(this.gameObject);
        }
    }

}

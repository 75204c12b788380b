/*
 * Each frame, turns the projectile object on when Space is released and off once the particle
 * system has no live particles left.
 */
using UnityEngine;

public class PlayAnimOnKeyUp : MonoBehaviour
{
    public GameObject mainProjectile;
    public ParticleSystem mainParticleSystem;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            mainProjectile.SetActive(true);
        }

        if (!mainParticleSystem.IsAlive())
        {
            mainProjectile.SetActive(false);
        }

    }

}

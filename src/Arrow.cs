using UnityEngine;

/// <summary>
/// The archer's arrow: flies from the shooter to its target and, on arrival, lets the shooter finish
/// the attack, which deals the damage once.
/// </summary>
public class Arrow : MonoBehaviour
{
    [SerializeField] float speed = 10f;

    UnitClass shooter;
    UnitClass target;

    public void SetupArrow(UnitClass p_shooter, UnitClass p_target)
    {
        shooter = p_shooter;
        target = p_target;
    }

    void Update()
    {
        Vector3 toTarget = target.transform.position - transform.position;
        float step = speed * Time.deltaTime;
        if (toTarget.magnitude <= step)
        {
            shooter.FinishAttack();
            Destroy(gameObject);
        }
        else
        {
            transform.position += toTarget.normalized * step;
        }
    }
}

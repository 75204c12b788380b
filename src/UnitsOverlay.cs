/*
 * Draws a unit's floating stat panel and damage popups, turned toward the main camera every frame.
 */
using UnityEngine;
using TMPro;

public class UnitsOverlay : MonoBehaviour
{
    [SerializeField] GameObject AttackStat;
    [SerializeField] GameObject DefenceStat;
    [SerializeField] GameObject AtkRangeStat;
    [SerializeField] GameObject MovementStat;
    [SerializeField] GameObject HealthStat;


    [SerializeField, Space] TextMeshPro DamageInfoText;

    void LateUpdate()
    {
        // LateUpdate runs after the frame's movement, so the panel faces the camera's final
        // position. The camera is looked up by tag on each call.
        transform.LookAt(GameObject.FindGameObjectWithTag("MainCamera").transform, Vector3.up);
    }

    public void PlayDamageInfo(int damage, int armorAbsorb)
    {
        DamageInfoText.text = damage.ToString();
        // For damage 5 and armorAbsorb 2 the text reads "5 (2 absorbed)". With 0 absorbed, only
        // the number shows.
        if(armorAbsorb != 0)
        {
            DamageInfoText.text = (DamageInfoText.text + " (" + armorAbsorb.ToString() + " absorbed)");
        }
        GetComponent<Animator>().playbackTime = 0;
        // Playing from normalized time 0 restarts the popup even while it is still running.
        GetComponent<Animator>().Play("DamageInfo", -1, 0);
    }
    public void UpdateMe(UnitClass parent)
    {


        if (parent == null)
        {
            return;
        }

        // Units with range 1 or less show armour in the shared slot, and longer ranges show range,
        // so only one of the two is visible after this call.
        if(parent.GetAtkRange() <= 1)
        {
            AtkRangeStat.SetActive(false);
            DefenceStat.SetActive(true);

        }
        else
        {
            AtkRangeStat.SetActive(true);
            DefenceStat.SetActive(false);
        }

        MovementStat.SetActive(true);
        HealthStat.SetActive(true);
        AttackStat.SetActive(true);

        AttackStat.GetComponentInChildren<TextMeshPro>().text = parent.GetAttack().ToString();
        DefenceStat.GetComponentInChildren<TextMeshPro>().text = parent.GetArmor().ToString();
        AtkRangeStat.GetComponentInChildren<TextMeshPro>().text = parent.GetAtkRange().ToString();
        MovementStat.GetComponentInChildren<TextMeshPro>().text = parent.GetMovRange().ToString();
        HealthStat.GetComponentInChildren<TextMeshPro>().text = parent.GetHealth().ToString();

    }

}

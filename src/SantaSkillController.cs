/*
 * Listens to the parent archer's OnApplySkill. When it fires, the archer's rival, if still alive,
 * is hit with fixed damage and a push from this object toward the center of the rival's rect.
 */
using UnityEngine;

public class SantaSkillController : MonoBehaviour
{
    StickmanArcherCharacter _Archer;
    StickmanArcherCharacter Archer
    {
        get
        {
            // Looked up lazily from the parents, so it works before Start has run.
            if (_Archer == null)
                _Archer = GetComponentInParent<StickmanArcherCharacter>();
            return _Archer;
        }
    }

    public float damage = 50;
    public float Force = 1000f;
    private void Start()
    {
        Archer.archer.OnApplySkill.AddListener(() => { ApplySkill(); });
    }

    public void ApplySkill()
    {
        StickmanArcherCharacter RivalStickman = Archer.archer.rival;
        if (RivalStickman != null && RivalStickman.archer.alive)
        {
            // The direction is normalized and then scaled, so the push strength is always Force
            // whatever the distance.
            RivalStickman.beHit(damage, transform.position, (RivalStickman.transform.TransformPoint(RivalStickman.rectTransform.rect.center) - transform.position).normalized * Force);
        }
    }
}

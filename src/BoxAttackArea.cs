/*
 * Reports whether the volume of the attached BoxCollider currently overlaps any WorldCreature on
 * the layers of the camp opposite this one.
 */
using UnityEngine;

public class BoxAttackArea : AttackArea
{
    private BoxCollider box;

    /// <summary>
    /// AreaDamage reads the cached collider, so this object must carry a BoxCollider.
    /// </summary>
    private void Awake()
    {
        box = GetComponent<BoxCollider>();
    }

    public override bool AreaDamage(int attack, bool isPhysical)
    {
        bool didAtt = false;
        // A cast distance of zero turns this into an overlap test of the box in world space, using
        // its transformed center and its half extents scaled by lossyScale.
        RaycastHit[] hitColliders = Physics.BoxCastAll(
            box.transform.TransformPoint(box.center), 
            Vector3.Scale(box.size, box.transform.lossyScale) / 2,
            box.transform.forward,
            box.transform.rotation,
            0,
            OppositeLayerMask(combatCamp));
        foreach (RaycastHit hit in hitColliders)
        {
            if (hit.transform.GetComponent<WorldCreature>()) {
                didAtt = true;
            }
        }
        return didAtt;
    }
}

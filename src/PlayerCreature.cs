/*
 * Player creature that writes its move-speed and attack-speed multipliers into Animator parameters
 * every frame, so a change to either field takes effect on the next Update.
 */
using Unity.VisualScripting;
using UnityEngine;

public class PlayerCreature : WorldCreature
{
    public float moveSpeedMultiplier = 1f;
    public float commonAttackSpeed = 1f;

    private Animator animator;
    public Transform respawnPoint;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        animator.SetFloat("MoveSpeedMultiplier", moveSpeedMultiplier);
        animator.SetFloat("CommonAttackSpeed", commonAttackSpeed);
    }
}

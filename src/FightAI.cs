using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Base of a world creature's AI: holds its agent, animator and collider, found on its own object
/// when it starts.
/// </summary>
public abstract class FightAI : MonoBehaviour
{
    protected NavMeshAgent agent;
    protected Animator animator;
    protected Collider enemyCollider;

    private void Start()
    {
        InitFightAI();
    }

    protected virtual void InitFightAI()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        enemyCollider = GetComponent<Collider>();
    }

    /// <summary>
    /// Plays the hurt animation when the creature is hit.
    /// </summary>
    public virtual void GetDamageReact()
    {
        animator.SetTrigger("GetDamage");
    }

    /// <summary>
    /// Puts the creature back in its starting state, moving and hittable again.
    /// </summary>
    public abstract void ResetFightAI();
}

/*
 * Idle wandering: the creature walks to one of four random points around where it stood at init or
 * reset, then waits 25 to 45 seconds before it picks another. Coming within 8 units of the player
 * clears that wait. Each frame the agent stays stopped unless the animator is in its Move state
 * and not in a transition.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightAIHare : FightAI {
    [SerializeField] private float idleRange = 12; 
    /// <summary>
    /// Static, so the object tagged Player is looked up once and shared by every hare. If no object
    /// has that tag, the lookup throws.
    /// </summary>
    private static Transform player;
    private List<Vector3> idlePoints;
    private float idleTimer;
    protected override void InitFightAI() {
        base.InitFightAI();
        if (player == null) {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        InitIdlePoints();
    }
    private void Update() {
        if (agent.enabled)
        {
            agent.isStopped = (!animator.GetCurrentAnimatorStateInfo(0).IsName("Move")) || animator.IsInTransition(0);
            Action(player.position);
            animator.SetFloat("MoveSpeed", agent.velocity.magnitude);
        }
    }

    public override void GetDamageReact() {
        base.GetDamageReact();
    }
    /// <summary>
    /// Clearing the timer lets the next arrival pick a new point right away. The points are rebuilt
    /// around the current position.
    /// </summary>
    public override void ResetFightAI() {
        idleTimer = 0;
        animator.SetTrigger("Reset");
        enemyCollider.enabled = true;
        agent.enabled = true;
        InitIdlePoints();
    }
    private void Action(Vector3 target) {
        if(Vector3.Distance(target, transform.position) < 8) {
            idleTimer = 0;
        }
        // A new point is chosen only when no path is pending, the goal is closer than 0.5, and the
        // timer has run out.
        if(!agent.pathPending && agent.remainingDistance < 0.5f && idleTimer <= 0) {
            agent.destination = idlePoints[UnityEngine.Random.Range(0, idlePoints.Count)];
            idleTimer = Random.Range(25f, 45f);
        }
        idleTimer -= Time.deltaTime;
        
    }
    /// <summary>
    /// Makes one point per quadrant around the current position. The size of each x and z offset
    /// lies between idleRange/2 and idleRange, for example 6 to 12 with the default of 12.
    /// </summary>
    private void InitIdlePoints() {
        idlePoints = new List<Vector3>();
        idlePoints.Add(transform.position + new Vector3(Random.Range(idleRange/2, idleRange), 0, Random.Range(idleRange/2, idleRange)));
        idlePoints.Add(transform.position + new Vector3(Random.Range(-idleRange, -idleRange/2), 0, Random.Range(idleRange/2, idleRange)));
        idlePoints.Add(transform.position + new Vector3(Random.Range(-idleRange, -idleRange/2), 0, Random.Range(-idleRange, -idleRange/2)));
        idlePoints.Add(transform.position + new Vector3(Random.Range(idleRange/2, idleRange), 0, Random.Range(-idleRange, -idleRange/2)));
    }
}

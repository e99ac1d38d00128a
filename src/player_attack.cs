using UnityEngine;

public class player_attack : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first matching button sets a trigger each frame, so this order is the priority:
        // attack, dead, damage, burst, defense.
        if (Input.GetButtonDown("Attack_1"))
        {
            anim.SetTrigger("Attack_1");
            return;
        }

        if (Input.GetButtonDown("Dead"))
        {
            anim.SetTrigger("Dead");
            return;
        }

        if (Input.GetButtonDown("Damage"))
        {
            anim.SetTrigger("Damage");
            return;
        }

        if (Input.GetButtonDown("Burst"))
        {
            anim.SetTrigger("Burst");
            return;
        }

        if (Input.GetButtonDown("Defense"))
        {
            anim.SetTrigger("Defense");
            return;
        }
    }
}

/*
 * Scales the "ShootingSpeed" animator parameter so the fire clip fits the weapon cooldown, and
 * plays the "Death" state on request.
 */
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
	float AttackAnimationLength;
	public AnimationClip fireclip;

    Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
		AttackAnimationLength = fireclip.length;
    }

    public void FireWeapon(float cooldown)
    {
        // A zero cooldown would divide by zero, so the speed is set to 0 instead.
        if(cooldown == 0)
			animator.SetFloat("ShootingSpeed", 0);	
		else {
			// A 1s clip with a 0.5s cooldown plays at speed 2.
			float animspeed = AttackAnimationLength / cooldown;
			animator.SetFloat("ShootingSpeed", animspeed);
		}
    }

    public void Death()
    {
        animator.Play("Death");
    }
}

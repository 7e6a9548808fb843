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

    public void FireWeapon(float shotsPerSecond)
    {
        // Zero is handled separately to avoid dividing by zero.
        if(shotsPerSecond == 0)
			animator.SetFloat("ShootingSpeed", 0);	
		else {
			// A 1s clip at 2 shots per second gives 0.5.
			float animspeed = AttackAnimationLength / shotsPerSecond;
			animator.SetFloat("ShootingSpeed", animspeed);
		}
    }

    public void Death()
    {
        animator.Play("Death");
    }
}

/*
 * Moves an object each LateUpdate according to movementType, translating it in world space by
 * speed and frame time. In the zig-zag and strafe patterns, each phase gets shorter as speed
 * grows. A shared _timer and _phase hold pattern progress, and OnEnable resets them so pooled
 * reuse starts from the first phase. Separately, any Rigidbody z velocity above zThreshold gets a
 * -5 z force each frame.
 */
using UnityEngine;

public class MovementAI : MonoBehaviour
{
    public MovementType movementType;
    public float speed;
    public float zThreshold;

    private float _timer;
    private Vector3 _velocity;

    private int _phase;

    private Rigidbody rigidBody;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        _timer = 0;
        _phase = 0;
    }

    void LateUpdate()
    {
        switch (movementType)
        {
            case MovementType.Straight:
                ApplyStraight();
                break;

            case MovementType.BasicZigZag:
                ApplyBasicZigZig();
                break;

			case MovementType.Strafe3:
                ApplyStrafe3();
                break;

            case MovementType.ChasePlayer:
                ApplyChasePlayer();
                break;

            default:
                break;
        }

        if(rigidBody.velocity.z > zThreshold)
        {
            rigidBody.AddForce(new Vector3(0, 0, -5));
        }
    }
	
	private void ApplyStrafe3() {
        _timer += Time.deltaTime;
        
        switch (_phase) {
			
            // Default shares case 0, so an unexpected phase value acts as the first phase.
            default:
			case 0:
                // At speed 2 the phases last: forward 0.5s, left 0.75s, right 0.75s, left 0.375s,
                // then forward for good in phase 4.
                if(_timer > 1 / speed)
                {
                    _phase = 1;
                    _timer = 0;
                }

                _velocity = transform.forward;
                break;
			case 1:
                if(_timer > 1.5f / speed)
                {
                    _phase = 2;
                    _timer = 0;
                }

                // Sideways phases use half magnitude, so they travel half as fast as forward ones.
                _velocity = -transform.right * 0.5f;
                break;
			case 2:
                if(_timer > 1.5f / speed)
                {
                    _phase = 3;
                    _timer = 0;
                }
                
                _velocity = transform.right * 0.5f;
                break;
			case 3:
                if(_timer > 0.75f / speed)
                {
                    _phase = 4;
                    _timer = 0;
                }
                _velocity = -transform.right * 0.5f;
                break;
			case 4:
				
                _velocity = transform.forward;
                break;
				
        }

        transform.Translate(_velocity * speed * Time.deltaTime, Space.World);
	}

    private void ApplyStraight()
    {
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }

    private void ApplyBasicZigZig()
    {
        _timer += Time.deltaTime;
        
        // Switches side every 2/speed seconds, so at speed 4 it switches every 0.5s.
        if (_timer > (2 / speed))
        {
            if (_phase == 0)
            {
                _phase = 1;
            }
            else
            {
                _phase = 0;
            }
            
            _timer = 0;
        }

        // Forward plus right is not normalized, so the diagonal moves about 1.41 times speed.
        _velocity = transform.forward;

        switch (_phase)
        {
            default:
            case 0:
                _velocity += transform.right;
                break;
            case 1:
                _velocity += -transform.right;
                break;
        }

        transform.Translate(_velocity * speed * Time.deltaTime, Space.World);
    }

    private void ApplyChasePlayer()
    {
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
        // Inside a band of 0.5 units either side of the player's x, the sideways step is skipped.
        // Outside it the step uses Mathf.Abs(speed), so a negative speed still steers the same
        // way.
        if (Player.player.transform.position.x - 0.5f > transform.position.x)
        {
            transform.Translate(-transform.right * Mathf.Abs(speed) * Time.deltaTime, Space.World);
        }
        else if(Player.player.transform.position.x + 0.5f < transform.position.x)
        {
            transform.Translate(transform.right * Mathf.Abs(speed) * Time.deltaTime, Space.World);
        }
    }
}

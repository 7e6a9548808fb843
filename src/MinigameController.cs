/*
 * Steers the minigame ship sideways, either from mouse input or toward an auto-move target, and
 * fires its weapon while input is allowed. Each move adds acceleration to the x velocity, up to
 * maxVelocity. Every frame the velocity is pulled toward zero by decelTimer, which every move
 * resets and time then grows, so braking starts gentle and strengthens the longer no move happens.
 */
using UnityEngine;

public class MinigameController : MonoBehaviour
{

    private Ship ship;
    public float maxVelocity;
    public float accelleration;
    public float smallTurnThreshold;
    public float noTurnThreshold;

    private Vector3 currentVelocity;
    private float decelTimer = .5f;
    public Vector3 autoMoveDestination;
    public bool autoMoving;
    public bool AllowInput = true;


    private void Start()
    {
        ship = GetComponentInChildren<Ship>();
    }

    protected virtual void Update()
    {

        if (AllowInput && Input.GetMouseButton(0))
        {
            var playerScreenPos = Camera.main.WorldToScreenPoint(transform.position);

            var turnPower = 1f;
            var distance = Mathf.Abs(Input.mousePosition.x - playerScreenPos.x);
            // Pointer distance sets turn strength: closer than noTurnThreshold pixels gives no
            // push, closer than smallTurnThreshold gives a fifth, and anything farther gives full.
            if (distance < noTurnThreshold)
            {
                // A zero-power move still resets decelTimer, so holding the pointer near the ship
                // delays braking.
                turnPower = 0;
            }
            else if (distance < smallTurnThreshold)
            {
                turnPower = .2f;
            }

            if (Input.mousePosition.x < playerScreenPos.x)
            {
                MoveLeft(turnPower);
            }
            else
            {
                MoveRight(turnPower);
            }

        }

        if (autoMoving)
        {
            // Auto-move uses a slow 0.1 push and ends once the ship is within half a unit of the
            // destination.
            if (transform.position.x > autoMoveDestination.x + .5f)
            {
                MoveLeft(.1f);
            }
            else if (transform.position.x < autoMoveDestination.x - .5f)
            {
                MoveRight(.1f);
            }
            else
            {
                autoMoving = false;
            }
        }

        decelTimer += Time.deltaTime * accelleration;
        // MoveTowards caps the change at decelTimer, so the velocity stops at zero without
        // overshooting.
        currentVelocity = Vector3.MoveTowards(currentVelocity, Vector3.zero, decelTimer);
        transform.position += currentVelocity * Time.deltaTime;
        ship.AnimateTurn(currentVelocity.x);

        if (AllowInput)
        {
            ship.FireWeapon(DamageSources.Player);
        }
        else
        {
            ship.CeaseFire();
        }
    }

    public void MoveLeft(float power)
    {
        decelTimer = 0;
        currentVelocity.x += -accelleration * power;
        if (currentVelocity.x < -maxVelocity)
        {
            currentVelocity.x = -maxVelocity;
        }
    }

    public void MoveRight(float power)
    {
        decelTimer = 0;
        currentVelocity.x += accelleration * power;
        if (currentVelocity.x > maxVelocity)
        {
            currentVelocity.x = maxVelocity;
        }
    }


}

/*
 * Moves a 2D entity along a direction set from outside through setDirVector. Each physics step,
 * FixedUpdate copies that direction into the Animator and into the Rigidbody2D velocity. The Last*
 * floats keep the final non-zero direction, which AttackComponent reads as facing.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
public class MovingComponent : MonoBehaviour
{
    private Animator EntityAnimator;
    private Rigidbody2D EntityRigidbody;

   /// <summary>
   /// Units per second for a unit direction is Speed × fixedDeltaTime. With the default 0.02 s
   /// step, 150 gives 3.
   /// </summary>
   [SerializeField]
    private float Speed = 150.0f;

    private Vector2 entityMoveDirection = Vector2.zero;

    private readonly string horis_str = "Horizontal";
    private readonly string vert_str = "Vertical";
    private readonly string speed_str = "Speed";
    private readonly string last_horis_str= "LastHorizontal";
    private readonly string last_vert_str = "LastVertical";


    void Start()
    {
        EntityAnimator = GetComponent<Animator>();
        EntityRigidbody = GetComponent<Rigidbody2D>();

        EntityAnimator.SetFloat(last_horis_str, 0); 
        // Starting facing is down, (0, -1).
        EntityAnimator.SetFloat(last_vert_str, -1);
    }

    private void FixedUpdate()
    {   
        EntityAnimator.SetFloat(horis_str, entityMoveDirection.x);
        EntityAnimator.SetFloat(vert_str, entityMoveDirection.y);
        // Squared length, so a diagonal stick input of (1, 1) reports 2.
        EntityAnimator.SetFloat(speed_str, entityMoveDirection.sqrMagnitude);

        // Skipped for zero input, so the facing survives standing still.
        if(entityMoveDirection.sqrMagnitude != 0){
            EntityAnimator.SetFloat(last_horis_str, entityMoveDirection.x);
            EntityAnimator.SetFloat(last_vert_str, entityMoveDirection.y);
        }

        EntityRigidbody.linearVelocity = entityMoveDirection * Speed * Time.fixedDeltaTime;
    }


    public void StopVelocity()
    {
        //Sets velocity to zero
        EntityRigidbody.linearVelocity = Vector2.zero;
        //Makes sure the player doesn't move in the direction of the stick
        entityMoveDirection = Vector2.zero;

        //Stops movement animations
        EntityAnimator.SetFloat(horis_str, 0);
        EntityAnimator.SetFloat(vert_str, 0);
        EntityAnimator.SetFloat(speed_str, 0);
    }


    public void setDirVector(Vector2 dir){
        entityMoveDirection = dir;
    }
}

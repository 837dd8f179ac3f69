/*
 * Drives a melee attack from an input callback: it plays the attack animation, raises
 * EntityAttack, and after a delay places a damage collider one step toward the facing direction
 * stored in the Animator. The facing comes from the LastHorizontal and LastVertical floats, which
 * MovingComponent keeps on its own Animator.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Animator))]
public class AttackComponent : MonoBehaviour
{
    private Animator EntityAnimator;

    public event System.Action EntityAttack;
    public float PostAttackDuration = 0.36f;

    [SerializeField]
    private float AttackColliderSpwnDelay = 0.35f;
    [SerializeField]
    private GameObject AttackCollider;
    private int AttackAnimHash;

    void Awake()
    {
        EntityAnimator = GetComponent<Animator>();
    }
    void Start()
    {
        AttackAnimHash = Animator.StringToHash("AttackTree");
    }

    /// <summary>
    /// Runs even when the callback is not the performed phase, because ctx is never read; a
    /// disabled component ignores the input entirely.
    /// </summary>
    public void performAttack(InputAction.CallbackContext ctx){
        if(!enabled){
            return;
        }

        EntityAnimator.Play(AttackAnimHash);
        if(AttackCollider != null){
            // Invoke calls the method by name after the delay, so renaming CreateAttackCollider
            // silently stops the collider from spawning.
            Invoke("CreateAttackCollider", AttackColliderSpwnDelay);
        }
        EntityAttack?.Invoke();
    }

    private void CreateAttackCollider(){
        float lastHorizontal = EntityAnimator.GetFloat("LastHorizontal");
        float lastVertical = EntityAnimator.GetFloat("LastVertical");
        
        
        // Horizontal facing wins over vertical: a facing of (-1, 1) spawns on the left. With both
        // floats at zero nothing is spawned.
        if(lastHorizontal > 0){
            AttackCollider.transform.position = new Vector3(transform.position.x + 0.45f, transform.position.y, 0f);
            AttackCollider.transform.rotation = Quaternion.Euler(0f,0f,90f);
        }else if(lastHorizontal < 0){
            // Example: facing left at x = 2 puts the collider at x = 1.55, turned -90 degrees.
            AttackCollider.transform.position = new Vector3(transform.position.x - 0.45f, transform.position.y, 0f);
            AttackCollider.transform.rotation = Quaternion.Euler(0f,0f,-90f);
        }else if(lastVertical > 0){
            AttackCollider.transform.position = new Vector3(transform.position.x, transform.position.y + 0.45f, 0f);
            AttackCollider.transform.rotation = Quaternion.Euler(0f,0f,180f);
        }else if(lastVertical < 0){
            AttackCollider.transform.position = new Vector3(transform.position.x, transform.position.y - 0.45f, 0f);
            AttackCollider.transform.rotation = Quaternion.Euler(0f,0f,0f);
        }else{ 
            return;
        }
        
        // Clones the referenced object, so the copy takes the position and rotation just written
        // onto it.
        Instantiate(AttackCollider);
    }
}

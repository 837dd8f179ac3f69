/*
 * Runs an enemy as a two-state machine driven each frame by Update. StopState calls StopEnemy,
 * which watches for the player and switches to ChaseState. ChaseState calls ChasePlayer, which
 * lets the AIPath component steer and switches back when the player is far. ChangeState runs Exit,
 * then Enter, and each state toggles AIPath through setChasePlayer. Hits from CollisionSystem
 * pause pathing for the stun time, and the death event from HealthSystem disables the enemy and
 * destroys it.
 */
using Pathfinding;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CollisionSystem))]
[RequireComponent(typeof(HealthSystem))]
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(AIPath))]
[RequireComponent(typeof(AIDestinationSetter))]
[RequireComponent(typeof(Animator))]
public class EnemyLogic : MonoBehaviour
{
    private CollisionSystem collisionSystem;
    private HealthSystem healthSystem;
    private Collider2D enemyCollider;


    //Pathfinding
    AIDestinationSetter destination;
    [SerializeField]
    private float EnemySpeed = 1;

    private Animator EnemyAnimator;
    private GameObject playerObject;
    private AIPath pathfinderAI;

    private IEnemyState currentState;
    private void Awake() {
        collisionSystem = GetComponent<CollisionSystem>();
        healthSystem = GetComponent<HealthSystem>();
        enemyCollider = GetComponent<Collider2D>();
        pathfinderAI = GetComponent<AIPath>();
        destination = GetComponent<AIDestinationSetter>();
        EnemyAnimator = GetComponent<Animator>();
        playerObject = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnEnable() {
        // Awake has already fetched these components, because Unity calls Awake before OnEnable.
        collisionSystem.EntityWasHit += HandleEnemyHit; 
        healthSystem.EntityIsDead += HandleDeath;
    }

    private void OnDisable() {
        collisionSystem.EntityWasHit -= HandleEnemyHit;
        healthSystem.EntityIsDead -= HandleDeath;
    }

    void Start()
    {
        if(playerObject != null){
            destination.target = playerObject.transform;
        }

        setChasePlayer(false);

        // Set directly rather than through ChangeState, so no Enter runs. setChasePlayer(false)
        // above does the stopping instead.
        currentState = new StopState();

        pathfinderAI.maxSpeed = EnemySpeed;
    }

    void Update()
    {
        currentState?.Execute(this);
    }



     public void ChangeState(IEnemyState new_state)
    {
        currentState?.Exit(this);

        currentState = new_state;

        currentState?.Enter(this);
    }

    public void StopEnemy(){
        EnemyAnimator.SetFloat("Horizontal", 0f);
        EnemyAnimator.SetFloat("Vertical", 0f);
        EnemyAnimator.SetFloat("Speed", 0f);

        Vector2 dirVector = GetVectorToPlayer();

        // A squared distance of 10 means about 3.16 units. The ray is 5 units long, so it always
        // reaches a player that passes this check.
        if (dirVector.sqrMagnitude <= 10 && playerObject != null)
        {


            Debug.DrawRay(transform.position, dirVector.normalized * 5, Color.blue);

            // The mask limits hits to colliders on the Obstacles layer. The chase starts only when
            // the first such collider along the ray carries the Player tag.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, dirVector.normalized, 5, LayerMask.GetMask("Obstacles"));
            if (hit.collider != null && hit.collider.gameObject.tag == "Player")
            {
                ChangeState(new ChaseState());
            }
        }
    }

    public void ChasePlayer(){
        Vector2 vectorToPlayer = GetVectorToPlayer();
        Vector2 playerDir = vectorToPlayer.normalized;
        
        Debug.Log("Distance " + vectorToPlayer.sqrMagnitude.ToString());

        EnemyAnimator.SetFloat("Horizontal", playerDir.x);
        EnemyAnimator.SetFloat("Vertical", playerDir.y);
        EnemyAnimator.SetFloat("Speed", 1);

        

        // The chase ends at 5 units (squared 25) but starts only within about 3.16. Between the
        // two, e.g. at 4 units (squared 16), a chasing enemy keeps chasing and a stopped one stays
        // stopped.
        if(vectorToPlayer.sqrMagnitude >= 25 || playerObject == null){
            // Storing the last facing keeps the idle animation looking where the enemy was
            // heading.
            EnemyAnimator.SetFloat("LastHorizontal", playerDir.x);
            EnemyAnimator.SetFloat("LastVertical", playerDir.y);
            ChangeState(new StopState());
        }



    }


    public void setChasePlayer(bool chase){
        pathfinderAI.enabled = chase;
    }


    private Vector2 GetVectorToPlayer(){
        if(playerObject != null){
            Vector3 dirVec = playerObject.transform.position - transform.position;
            return new Vector2(dirVec.x, dirVec.y);
        }
        return Vector2.zero;
    }

    private void HandleEnemyHit(){
        // Stun pauses pathing for the stun time, then turns AIPath back on only if the enemy is
        // still in ChaseState.
        StartCoroutine(ToggleMov(collisionSystem.EntityStunDuration));//stun for duration of stun
    }


    private void HandleDeath(){
            collisionSystem.enabled = false;
            enemyCollider.enabled = false;
            setChasePlayer(false);
            // Called directly to unsubscribe both handlers now, because the object stays alive
            // until the delayed Destroy.
            OnDisable();
            // The delay lets the death animation play before the object is removed.
            Destroy(gameObject, healthSystem.deathAnimLength);
    }
    

    private IEnumerator ToggleMov(float duration){
        setChasePlayer(false);
        yield return new WaitForSeconds(duration);
        // If the enemy left ChaseState during the stun, pathing stays off.
        setChasePlayer(currentState is ChaseState);
    }
}

/*
 * Drives the player from input. Each frame the move vector goes to the moving component, and the
 * attack action triggers the attack component. Being hit or attacking freezes movement and attacks
 * for a duration supplied by the relevant component, using a coroutine. On death the components
 * and collider are disabled, listeners are told, and the object is destroyed after the death
 * animation length.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MovingComponent))]
[RequireComponent(typeof(AttackComponent))]
[RequireComponent(typeof(CollisionSystem))]
[RequireComponent(typeof(HealthSystem))]
[RequireComponent(typeof(Collider2D))]
public class PlayerControls : MonoBehaviour{

    private PlayerInputSystem playerInputSystem;
    private MovingComponent player_moving_component;
    private AttackComponent player_attack_component;
    private CollisionSystem collisionSystem;
    private HealthSystem healthSystem;
    private Collider2D playerCollider;
    /// <summary>
    /// Raised from HandleDeath before the delayed destroy, so listeners can react while the player
    /// object still exists.
    /// </summary>
    public event Action PlayerIsDead;

    void Awake() {

        // initialize input system to read the input, set and store references
        // to components this script references
        playerInputSystem = new PlayerInputSystem();
        // Awake runs before OnEnable, so the input object exists by the time OnEnable enables it
        // again and subscribes the attack action.
        playerInputSystem.Enable();

        player_moving_component = GetComponent<MovingComponent>();
        player_attack_component = GetComponent<AttackComponent>();
        collisionSystem = GetComponent<CollisionSystem>();
        healthSystem = GetComponent<HealthSystem>();
        playerCollider = GetComponent<Collider2D>();
    }
    // subscribe
    private void OnEnable() {
        playerInputSystem.Enable();
        playerInputSystem.Player.Attack.performed += player_attack_component.performAttack;

        collisionSystem.EntityWasHit += HandlePlayerHit;
        player_attack_component.EntityAttack += HandlePlayerAttack;
        healthSystem.EntityIsDead += HandleDeath;
    }
    // unsubscribe
    private void OnDisable() {
        playerInputSystem.Player.Attack.performed -= player_attack_component.performAttack;

        collisionSystem.EntityWasHit -= HandlePlayerHit;
        player_attack_component.EntityAttack -= HandlePlayerAttack;
        healthSystem.EntityIsDead -= HandleDeath;

        playerInputSystem.Disable();
    }
    void Update() {
        // always read the input and pass the direction on to the moving component
        Vector2 dirVector = playerInputSystem.Player.Moving.ReadValue<Vector2>();

        player_moving_component.setDirVector(dirVector);
    }
    void HandlePlayerHit() {
        StartCoroutine(ToggleMovAtt(collisionSystem.EntityStunDuration));
    }
    private void HandlePlayerAttack() {
        StartCoroutine(ToggleMovAtt(player_attack_component.PostAttackDuration));
    }
    private void HandleDeath() {

        player_moving_component.StopVelocity();
        collisionSystem.enabled = false;
        player_attack_component.enabled = false;
        player_moving_component.enabled = false;
        playerCollider.enabled = false;

        // OnDisable is called by hand to drop input and event subscriptions at once, because the
        // component itself stays enabled until the object is destroyed.
        OnDisable();
        PlayerIsDead?.Invoke();
        // Destruction waits deathAnimLength seconds, which leaves time for the death animation to
        // play.
        Destroy(gameObject,healthSystem.deathAnimLength);
    }
    /// <summary>
    /// Overlapping hits or attacks start separate coroutines, and the first one to finish
    /// re-enables control even while a later freeze is still running.
    /// </summary>
    IEnumerator ToggleMovAtt(float duration) {
        player_moving_component.enabled = false;
        player_attack_component.enabled = false;
        player_moving_component.StopVelocity();

        // WaitForSeconds uses scaled time, so pausing the game lengthens the freeze.
        yield return new WaitForSeconds(duration);

        player_moving_component.enabled = true;
        player_attack_component.enabled = true;

        yield break;
    }
    /// <summary>
    /// Same freeze as ToggleMovAtt, except that attacks stay enabled.
    /// </summary>
    IEnumerator ToggleMov(float duration) {
        player_moving_component.enabled = false;
        player_moving_component.StopVelocity();

        yield return new WaitForSeconds(duration);

        player_moving_component.enabled = true;

        yield break;
    }
}

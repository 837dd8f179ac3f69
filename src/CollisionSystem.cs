/*
 * Turns contacts from listed layers into damage. All four trigger and collision callbacks feed
 * HandleCollision. Each accepted hit removes one health point and plays the hit animation. If
 * health stays above zero, it raises EntityWasHit, may push the entity away, and starts a timed
 * invulnerability window. At zero health the entity stays invulnerable for good.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(HealthSystem))]
[RequireComponent(typeof(Rigidbody2D))]
public class CollisionSystem : MonoBehaviour
{
    private Animator entity_animator;
    private bool isVurnerable = true;

    private HealthSystem healthSystem;
    private Rigidbody2D rigidbodyComponent;

    [SerializeField]
    private float knockbackForce = 1.0f;

    [SerializeField]
    private int[] CollisionLayers = { };

    [SerializeField]
    private int[] KnockbackLayers = { };

    public event System.Action EntityWasHit;
    public float InvincibleDuration = 1.0f;
    public float EntityStunDuration = 0.65f;
    private void Awake()
    {
        entity_animator = GetComponent<Animator>();
        healthSystem = GetComponent<HealthSystem>();
        rigidbodyComponent = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HandleCollision(collision.gameObject);
    }
    /// <summary>
    /// The Stay callbacks mean an entity resting inside a hazard is hit again once each
    /// invulnerability window ends.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        HandleCollision(collision.gameObject);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        HandleCollision(collision.gameObject);
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        HandleCollision(collision.gameObject);
    }


    private void HandleCollision(GameObject obj)
    {
        if (!isVurnerable || !enabled) {  return; }

            if (!CollisionLayers.Contains(obj.layer)) { return; }

            healthSystem.SubHealthPoints(1);
            
            entity_animator.Play("HitTree");

            // SubHealthPoints has already raised EntityIsDead by now. Clearing isVurnerable
            // without a coroutine stops all later hits and repeat death events.
            if (healthSystem.getHealth() <= 0)
            {
                entity_animator.SetBool("isAlive", false);
                isVurnerable = false;
                return;
            }
            


            EntityWasHit?.Invoke();

            if (KnockbackLayers.Contains(obj.layer))
            {
                // Points from the other object to this one, so the impulse pushes away from the
                // source.
                Vector3 knockbackDirection = (gameObject.transform.position - obj.transform.position).normalized;
                rigidbodyComponent.AddForce(knockbackDirection * knockbackForce, ForceMode2D.Impulse);
            }
            // Started by name, so the coroutine's name must match this string.
            StartCoroutine("ToggleVurnerable");
    }

    private IEnumerator ToggleVurnerable()
    {
        isVurnerable = false;
        yield return new WaitForSeconds(InvincibleDuration);
        isVurnerable = true;
    }
}

/*
 * Spawns the damage object at the trap's position on a fixed repeating schedule.
 */
using UnityEngine;

public class SpikeTrapSystem : MonoBehaviour
{

    [SerializeField]
    private GameObject dmg_collider;

    public float time = 0.5f;
    public float repeat = 1.5f;
    void Start()
    {
        // With the defaults, spawns happen at 0.5 s, 2.0 s, 3.5 s and so on.
        InvokeRepeating("CreateDmgCollider", time, repeat);
    }

    private void CreateDmgCollider(){
        if(dmg_collider != null){
            Instantiate(dmg_collider, transform.position, transform.rotation);
        }
    }
}

using UnityEngine;

/// <summary>
/// Removes its own object `delay` seconds after Start, so spawned hit zones only last a moment.
/// </summary>
public class TempObjSystem : MonoBehaviour
{
    [SerializeField]
    private float delay = 0.2f;

    void Start()
    {
        Destroy(gameObject, delay);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

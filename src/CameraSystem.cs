/*
 * Smoothly follows the Player-tagged object found at Awake; if none exists then, the camera never
 * moves.
 */
using UnityEngine;

public class CameraSystem : MonoBehaviour
{
    private Transform target;

    /// <summary>
    /// The -10 on z keeps the camera behind the 2D scene it renders.
    /// </summary>
    private Vector3 offset = new Vector3(0, 0, -10);
    private float smoothTime = 0.25f;
    /// <summary>
    /// SmoothDamp reads and updates this between frames, so it must persist rather than be reset.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    private void Awake() {
        var player = GameObject.FindGameObjectWithTag("Player");
        if(player != null){
            target = player.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(target != null){
            Vector3 TargetPosition = target.position + offset;
            transform.position = Vector3.SmoothDamp(transform.position, TargetPosition, ref velocity, smoothTime);
        }
    }
}

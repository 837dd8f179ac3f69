// Stand-ins for the pathfinding package (Pathfinding: AIPath, AIDestinationSetter), Unity's UI
// Slider (UnityEngine.UI), URP's Light2D (UnityEngine.Rendering.Universal) and
// UnityEngine.SceneManagement. Plain stand-ins written for this project; none is the real package.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    /// <summary>No graph: while enabled it moves its transform straight toward the target at maxSpeed.</summary>
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed;

        void Update()
        {
            Transform target = GetComponent<AIDestinationSetter>().target;
            if (target == null) return;
            Vector3 way = target.position - transform.position;
            float step = maxSpeed * Time.deltaTime;
            transform.position = way.magnitude <= step ? target.position : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1f;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only the namespace is used (a using line); nothing is called.</summary>
    public static class SceneManager { }
}

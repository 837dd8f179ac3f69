using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the game's scene built in code, as Unity would load it from the scene file
/// (layers, objects, components, serialized fields), and keys held for a while.
/// </summary>
public static class Scene
{
    public static GameObject Player, Enemy, Camera, HealthBar, Light;

    public static void Build()
    {
        Engine.Reset();
        new[] { "Obstacles", "PlayerAttack", "Enemy", "Hazard" }.CopyTo(Engine.layers, 6);

        // Made first: the others look it up in Awake. On Obstacles, where the enemy's ray stops.
        Player = Body("Player", 6, Vector3.zero);
        Player.tag = "Player";
        Player.AddComponent<PlayerControls>();
        Engine.Set(Player.GetComponent<AttackComponent>(), "AttackCollider", Prefab("Attack", 7, 0.5f));
        Hurt(Player, new[] { 8, 9 }, new[] { 8 });

        Enemy = Body("Enemy", 8, new Vector3(6, 0, 0));
        Enemy.AddComponent<EnemyLogic>();
        Hurt(Enemy, new[] { 7 }, new[] { 7 });

        var trap = new GameObject("SpikeTrap");
        trap.transform.position = new Vector3(-3, 0, 0);
        Engine.Set(trap.AddComponent<SpikeTrapSystem>(), "dmg_collider", Prefab("Spikes", 9, 1f));

        Camera = new GameObject("Camera");
        Camera.transform.position = new Vector3(0, 0, -10);
        Camera.AddComponent<CameraSystem>();
        HealthBar = new GameObject("HealthBar");
        HealthBar.AddComponent<Slider>().value = 5;
        HealthBar.AddComponent<HealthBarSystem>();
        Light = new GameObject("GlobalLight") { tag = "GlobalLight" };
        Light.AddComponent<Light2D>();
        new GameObject("Interface").AddComponent<InterfaceControls>();
    }

    /// <summary>Keys joined by + ("-" for none) held for that many seconds of frames, then released.</summary>
    public static void Hold(string keys, float seconds)
    {
        var held = keys == "-" ? new string[0] : keys.Split('+');
        foreach (var key in held) Keyboard.Press(key);
        Engine.Run(seconds);
        foreach (var key in held) Keyboard.Release(key);
    }

    /// <summary>A body: a 0.5 box, a damped rigidbody and an animator whose isAlive starts true.</summary>
    static GameObject Body(string name, int layer, Vector3 position)
    {
        var body = new GameObject(name) { layer = layer };
        body.transform.position = position;
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        body.AddComponent<Rigidbody2D>().linearDamping = 3;
        body.AddComponent<Animator>().SetBool("isAlive", true);
        return body;
    }

    static void Hurt(GameObject body, int[] collisionLayers, int[] knockbackLayers)
    {
        var collisionSystem = body.GetComponent<CollisionSystem>();
        Engine.Set(collisionSystem, "CollisionLayers", collisionLayers);
        Engine.Set(collisionSystem, "KnockbackLayers", knockbackLayers);
    }

    /// <summary>A short-lived trigger box kept out of the scene, for Instantiate.</summary>
    static GameObject Prefab(string name, int layer, float size)
    {
        var prefab = Engine.Prefab(name);
        prefab.layer = layer;
        var box = prefab.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        prefab.AddComponent<TempObjSystem>();
        return prefab;
    }
}

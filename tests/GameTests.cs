using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene anew, which resets the stand-in engine, drives it with keys
/// and frames, and reads the results off the objects.
/// </summary>
public class GameTests
{
    static GameObject Player => Scene.Player;
    static GameObject Enemy => Scene.Enemy;
    static HealthSystem PlayerHealth => Player.GetComponent<HealthSystem>();
    static HealthSystem EnemyHealth => Enemy.GetComponent<HealthSystem>();
    static AIPath EnemyPath => Enemy.GetComponent<AIPath>();
    static Color LightColor => Scene.Light.GetComponent<Light2D>().color;
    static int Hash(string state) => Animator.StringToHash(state);
    /// <summary>
    /// Prefabs are kept out of Engine.scene, so this counts only live copies, which Instantiate
    /// names with a (Clone) suffix.
    /// </summary>
    static int Count(string name) => Engine.scene.Count(o => o.name == name);

    /// <summary>A still box on a layer, where the scene's objects can touch it.</summary>
    static GameObject Block(int layer, float x)
    {
        // This is a default 1x1 box with no rigidbody or behaviours. Centred at x, it overlaps the
        // player's 0.5 box at the origin whenever |x| < 0.75.
        var block = new GameObject("Block") { layer = layer };
        block.transform.position = new Vector3(x, 0, 0);
        block.AddComponent<BoxCollider2D>();
        return block;
    }

    public GameTests() => Scene.Build();

    // The player

    [Fact]
    public void HoldingDMovesThreeUnitsAndTheFacingStays()
    {
        Scene.Hold("d", 1);
        Scene.Hold("-", 0.5f);
        Assert.Equal(3f, Player.transform.position.x, 0.05f);
        Assert.Equal(1f, Player.GetComponent<Animator>().GetFloat("LastHorizontal"));
        Assert.Equal(0f, Player.GetComponent<Animator>().GetFloat("LastVertical"));
    }

    [Fact]
    public void SpaceSwingsAndSpawnsTheAttackBelowTheBodyForAMoment()
    {
        // Run(0) still runs one frame, and in that frame the press fires before Update.
        Scene.Hold("space", 0);
        Assert.Equal(Hash("AttackTree"), Player.GetComponent<Animator>().playedState);
        // Counting the press frame, 17 frames pass without a clone. The 18th frame spawns it below
        // the body, and ten frames later it has been removed.
        Engine.Run(0.32f);
        Assert.Equal(0, Count("Attack(Clone)"));
        Engine.Run(0.02f);
        Assert.Equal(new Vector3(0, -0.45f, 0), Engine.scene.Single(o => o.name == "Attack(Clone)").transform.position);
        Engine.Run(0.2f);
        Assert.Equal(0, Count("Attack(Clone)"));
    }

    [Fact]
    public void AfterAnAttackThePlayerNeitherMovesNorAttacksUntilTheLockEnds()
    {
        Scene.Hold("d", 0.2f);
        Scene.Hold("space", 0);
        float x = Player.transform.position.x;
        Scene.Hold("d+space", 0.3f);
        Assert.Equal(x, Player.transform.position.x);
        Engine.Run(0.06f);
        // This is frame 19 overall: the first swing's clone, 0.45 to the right because the player
        // last moved right. A second swing from the press in frame 2 would be due in this same
        // frame, so Single also shows that the press was refused.
        Assert.Equal(new Vector3(x + 0.45f, 0, 0), Engine.scene.Single(o => o.name == "Attack(Clone)").transform.position);
        Scene.Hold("d", 0.1f);
        Assert.True(Player.transform.position.x > x);
    }

    [Fact]
    public void TouchingTheEnemyCostsOneHealthKnocksBackAndStuns()
    {
        // 0.4 apart is under the 0.5 that two 0.5 boxes need, so the first Step's physics sends
        // Enter2D. The enemy's layer 8 is in both of the player's lists, so the contact hurts and
        // knocks back.
        Enemy.transform.position = new Vector3(0.4f, 0, 0);
        Engine.Step();
        Assert.Equal(4, PlayerHealth.getHealth());
        Assert.Equal(Hash("HitTree"), Player.GetComponent<Animator>().playedState);
        Scene.Hold("d+space", 0.5f);
        // The knockback away from the enemy on the right outweighs held D, and Space spawns
        // nothing.
        Assert.True(Player.transform.position.x < 0);
        Assert.Equal(0, Count("Attack(Clone)"));
    }

    [Fact]
    public void ContactHurtsOncePerSecondAndOnlyFromListedLayers()
    {
        // Layers 6 (Obstacles) and 7 (PlayerAttack) are not in the player's CollisionLayers, so a
        // full second of contact with them costs nothing.
        Block(6, 0);
        Block(7, 0);
        Engine.Run(1);
        Assert.Equal(5, PlayerHealth.getHealth());
        // Layer 9 hurts but is not in KnockbackLayers, so x stays at 0 throughout.
        Block(9, 0);
        Engine.Step();
        Assert.Equal(4, PlayerHealth.getHealth());
        Engine.Run(0.96f);
        Assert.Equal(4, PlayerHealth.getHealth());
        // The lasting contact hurts again 49 to 51 frames after the first hit, about a second
        // later.
        Engine.Run(0.06f);
        Assert.Equal(3, PlayerHealth.getHealth());
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void AtZeroHealthThePlayerStopsAndIsDestroyedASecondLater()
    {
        bool raised = false;
        Player.GetComponent<PlayerControls>().PlayerIsDead += () => raised = true;
        // The field is set by reflection, as loading the scene would, so the single hazard hit in
        // the next Step brings health to zero.
        Engine.Set(PlayerHealth, "HealthPoints", 1);
        Block(9, 0);
        Engine.Step();
        Scene.Hold("d+space", 0.5f);
        Assert.True(raised);
        Assert.False(Player.GetComponent<Animator>().GetBool("isAlive"));
        Assert.False(Player.GetComponent<Collider2D>().enabled);
        Assert.Equal(Hash("HitTree"), Player.GetComponent<Animator>().playedState);
        Assert.Equal(0f, Player.transform.position.x);
        // By frame 51, about a second after the lethal hit, the destroyed player compares equal to
        // null, though Scene.Player still holds the reference.
        Engine.Run(0.5f);
        Assert.True(Player == null);
    }

    [Fact]
    public void HealthBarFollowsHitsAndHidesOnDeath()
    {
        var bar = Scene.HealthBar.GetComponent<Slider>();
        // Scene.Build sets only the slider's value, and maxValue starts at 1, so the 5 must come
        // from the bar's own script.
        Assert.Equal(5f, bar.maxValue);
        Block(9, 0);
        Engine.Step();
        Assert.Equal(4f, bar.value);
        Engine.Set(PlayerHealth, "HealthPoints", 1);
        Engine.Run(1);
        Assert.False(Scene.HealthBar.activeSelf);
    }

    [Fact]
    public void CameraFollowsThePlayerSmoothlyAtZMinusTen()
    {
        Scene.Hold("d", 0.5f);
        Assert.InRange(Scene.Camera.transform.position.x, 0.1f, Player.transform.position.x - 0.1f);
        Engine.Run(1);
        Assert.Equal(Player.transform.position.x, Scene.Camera.transform.position.x, 0.01f);
        Assert.Equal(-10f, Scene.Camera.transform.position.z, 0.001f);
    }

    [Fact]
    public void HealingAddsHealthUpToTheMaximumAndTellsTheBar()
    {
        Block(9, 0);
        Engine.Step();
        PlayerHealth.AddHealthPoints(3);
        Assert.Equal(5, PlayerHealth.getHealth());
        Assert.Equal(5f, Scene.HealthBar.GetComponent<Slider>().value);
        PlayerHealth.AddHealthPoints(-9);
        Assert.Equal(0, PlayerHealth.getHealth());
    }

    // The enemy, the trap and the interface

    [Fact]
    public void EnemyChasesThePlayerOnceItSeesItWithinRange()
    {
        Engine.Run(0.5f);
        Assert.False(EnemyPath.enabled);
        Assert.Equal(6f, Enemy.transform.position.x);
        Player.transform.position = new Vector3(3, 0, 0);
        Engine.Step();
        Assert.True(EnemyPath.enabled);
        Engine.Run(1);
        Assert.Equal(5f, Enemy.transform.position.x, 0.05f);
    }

    [Fact]
    public void EnemyDoesNotSeeThroughWallsAndStopsAtFiveUnitsOrWhenThePlayerIsGone()
    {
        Player.transform.position = new Vector3(3, 0, 0);
        // The wall on Obstacles at 4.5 is nearer to the enemy than the player is, so the ray stops
        // at it. Deactivating the wall drops it from the collider list.
        var wall = Block(6, 4.5f);
        Engine.Run(0.5f);
        Assert.False(EnemyPath.enabled);
        wall.SetActive(false);
        Engine.Step();
        Assert.True(EnemyPath.enabled);
        // At 5.1 units away the player is out of range, and the last facing of -1 points left,
        // toward the player.
        Player.transform.position = new Vector3(0.9f, 0, 0);
        Engine.Step();
        Assert.False(EnemyPath.enabled);
        Assert.Equal(-1f, Enemy.GetComponent<Animator>().GetFloat("LastHorizontal"), 0.001f);
        Player.transform.position = new Vector3(3, 0, 0);
        Engine.Step();
        // Destroy with no delay takes effect at the end of the next frame, and the frames after
        // that find the player gone.
        Object.Destroy(Player);
        Engine.Run(0.1f);
        Assert.False(EnemyPath.enabled);
    }

    [Fact]
    public void AttackHitsTheEnemyKnocksItBackAndStopsItForAWhile()
    {
        // At y = -1 the enemy is 0.55 from the clone's spawn point (0, -0.45), above the 0.5 the
        // two boxes need. The hit therefore relies on the enemy having chased up toward the player
        // first.
        Enemy.transform.position = new Vector3(0, -1, 0);
        Scene.Hold("space", 0.4f);
        Assert.Equal(4, EnemyHealth.getHealth());
        Assert.Equal(Hash("HitTree"), Enemy.GetComponent<Animator>().playedState);
        float y = Enemy.transform.position.y;
        Engine.Run(0.3f);
        Assert.False(EnemyPath.enabled);
        Assert.True(Enemy.transform.position.y < y);
        Engine.Run(0.4f);
        Assert.True(EnemyPath.enabled);
        // Hit again, and the player leaves its sight during the stun: it stays stopped afterwards.
        Scene.Hold("space", 0.4f);
        Assert.Equal(3, EnemyHealth.getHealth());
        Player.transform.position = new Vector3(0, 9, 0);
        Engine.Run(0.7f);
        Assert.False(EnemyPath.enabled);
    }

    [Fact]
    public void AKillingBlowTurnsTheEnemyOffAndDestroysItASecondLater()
    {
        Engine.Set(EnemyHealth, "HealthPoints", 1);
        Enemy.transform.position = new Vector3(0, -1, 0);
        Scene.Hold("space", 0.4f);
        Assert.False(Enemy.GetComponent<Animator>().GetBool("isAlive"));
        Assert.False(Enemy.GetComponent<Collider2D>().enabled);
        Assert.False(Enemy.GetComponent<CollisionSystem>().enabled);
        Assert.False(EnemyPath.enabled);
        Engine.Run(1);
        Assert.True(Enemy == null);
    }

    [Fact]
    public void SpikesAppearEveryOneAndAHalfSecondsAndHurtThePlayerOnTheTrap()
    {
        Player.transform.position = new Vector3(-3, 0, 0);
        Engine.Run(0.48f);
        Assert.Equal(0, Count("Spikes(Clone)"));
        // Frames 1 to 24 have no spikes. Frame 25 or 26 spawns one on the trap, and it hurts the
        // player once.
        Engine.Run(0.04f);
        Assert.Equal(new Vector3(-3, 0, 0), Engine.scene.Single(o => o.name == "Spikes(Clone)").transform.position);
        Assert.Equal(4, PlayerHealth.getHealth());
        Engine.Run(0.2f);
        Assert.Equal(0, Count("Spikes(Clone)"));
        Engine.Run(1.26f);
        Assert.Equal(0, Count("Spikes(Clone)"));
        // The next spawn lands in frame 100 or 101, about 1.5 s after the first.
        Engine.Run(0.04f);
        Assert.Equal(1, Count("Spikes(Clone)"));
        Assert.Equal(3, PlayerHealth.getHealth());
    }

    [Fact]
    public void EscapePausesEverythingUntilPressedAgain()
    {
        Player.transform.position = new Vector3(3, 0, 0);
        Engine.Step();
        Scene.Hold("escape", 0);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Color.darkSlateBlue, LightColor);
        Vector3 enemyAt = Enemy.transform.position;
        // While paused, each frame still fires keys and runs Update, but physics is skipped,
        // deltaTime is 0 and the clock stands still. So nothing moves and no timed spawn comes
        // due.
        Scene.Hold("d", 1);
        Assert.Equal(new Vector3(3, 0, 0), Player.transform.position);
        Assert.Equal(enemyAt, Enemy.transform.position);
        Assert.Equal(0, Count("Spikes(Clone)"));
        Scene.Hold("escape", 0);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Color.white, LightColor);
    }

    [Fact]
    public void TwoSecondsAfterDeathTheLightDimsAndEscapeNoLongerPauses()
    {
        Engine.Set(PlayerHealth, "HealthPoints", 1);
        Block(9, 0);
        Engine.Run(1.96f);
        Assert.Equal(Color.white, LightColor);
        Engine.Run(0.06f);
        Assert.Equal(Color.darkSlateBlue, LightColor);
        Scene.Hold("escape", 0);
        Assert.Equal(1f, Time.timeScale);
    }
}

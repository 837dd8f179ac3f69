/*
 * The chase state turns on pathfinding when entered and turns it off when left.
 */
using UnityEngine;

public class ChaseState : IEnemyState
{
    public void Enter(EnemyLogic enemy){
        enemy.setChasePlayer(true);
    }

    public void Execute(EnemyLogic enemy){
        // Exits to StopState happen inside ChasePlayer.
        enemy.ChasePlayer();
    }

    public void Exit(EnemyLogic enemy){
        enemy.setChasePlayer(false);
    }
}

/*
 * Enemy state contract with enter, execute and exit hooks, each given the enemy.
 */
using UnityEngine;
using Pathfinding;


public interface IEnemyState{

    void Enter(EnemyLogic enemy);
    void Execute(EnemyLogic enemy);
    void Exit(EnemyLogic enemy);
}

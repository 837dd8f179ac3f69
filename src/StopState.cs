/*
 * The idle state runs StopEnemy every frame and does nothing on entry or exit.
 */
using UnityEngine;

public class StopState : IEnemyState
{
    public void Enter(EnemyLogic enemy){

    }

    public void Execute(EnemyLogic enemy){
        enemy.StopEnemy();
    }

    public void Exit(EnemyLogic enemy){

    }
}

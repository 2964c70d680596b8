/*
 * Enemy with three states. After a kill it spends about one second dying with VectorFieldIntensity
 * raised to 100, then becomes dead with SpawnRate set to zero. Only the first Kill counts and
 * reduces player panic. IsAlive turns false as soon as dying begins, so the panic and
 * nearest-enemy checks skip this enemy from then on.
 */
using UnityEngine;
using UnityEngine.Experimental.VFX;

public class SwarmEnemy : AEnemy
{
    private const float DYING_TIME = 1f;
    public VisualEffect visualEffect;

    private SwarmState state;
    private float deathTimer;

    public override bool IsAlive() => state == SwarmState.Alive;

    public override void Kill() {
        if (state == SwarmState.Alive) {
            Debug.Log("SWARM ENEMY KILLED");
            visualEffect.SetFloat("VectorFieldIntensity", 100f);
            state = SwarmState.Dying;
            deathTimer = DYING_TIME;
            PlayerManager.Instance.ReducePanic(panicRestoreOnKill);
        }
    }

    public override void OnStart() {
    }

    public override void OnUnregister() {
        
    }

    public override void OnUpdate(float dt) {
        switch (state) {
            case SwarmState.Alive:
                break;
            case SwarmState.Dying:
                // The timer counts down by scaled dt, so while paused the swarm never finishes
                // dying. The state changes on the first update after the timer reaches zero.
                if (deathTimer <= 0f) {
                    deathTimer = 0f;
                    visualEffect.SetFloat("SpawnRate", 0f);
                    state = SwarmState.Dead;
                }
                else {
                    deathTimer -= dt;
                }
                break;
            case SwarmState.Dead:
                break;
        }
    }
}

/*
 * Tracks enemies and the scene's lights. Each frame it kills enemies reached by an unblocked point
 * or area light, then turns on-screen living enemies into player panic. Enemies add and remove
 * themselves. The light list is refilled from the whole scene each time the generator reports a
 * room, so Init must run before the first room is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class EnemyManager : MonoBehaviour
{
    protected static EnemyManager sInstance;
    /// <summary>
    /// Found on first access with FindObjectOfType and cached; it is null when no EnemyManager is
    /// in the scene.
    /// </summary>
    public static EnemyManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<EnemyManager>();
            }
            return sInstance;
        }
    }

    List<AEnemy> enemyList = new List<AEnemy>();
    List<Light> lightList = new List<Light>();

    public void Init()
    {
        lightList = new List<Light>();
        Game.Instance.generator.OnRoomGenerated += OnRoomGenerated;
    }

    /// <summary>
    /// Both arguments are ignored; the list is replaced wholesale by a search of every Light in the
    /// scene.
    /// </summary>
    protected void OnRoomGenerated(Vector2Int roomLoc, Vector3 playerSpawnPos) {
        Light[] allLights = FindObjectsOfType<Light>();
        lightList.Clear();
        lightList.AddRange(allLights);
    }

    public void OnUpdate(float dt) {
        CheckForEnemyKills(dt);
        CheckForEnemyAttacks(dt);
    }

    /// <summary>
    /// Kill is called once for each qualifying light and also on enemies that are already dying;
    /// SwarmEnemy.Kill ignores every call after the first.
    /// </summary>
    public void CheckForEnemyKills(float dt) {
        foreach (var enemy in enemyList) {
            foreach (var light in lightList) {
                if (light.type == LightType.Directional || light.type == LightType.Spot) continue; // skip directional and spot lights

                Vector3 lightDir = (enemy.transform.position - light.transform.position);
                float dist = lightDir.magnitude;
                lightDir /= dist;

                RaycastHit hit;
                // Example: a light with range 10 at distance 12 is skipped, while at distance 8 it
                // goes on to the occlusion test.
                if (dist > light.range) {
                    continue; // skip lights out of range of enemy
                }

                // The ray stops at the enemy's distance, so colliders beyond it don't block. The
                // enemies layer never blocks.
                if (Physics.Raycast(light.transform.position, lightDir, out hit, dist, ~(1 << DarkPathConsts.LAYER_ENEMIES))) {
                    continue; // skip lights blocked from enemy
                }

                enemy.Kill();
            }
        }
    }
    /// <summary>
    /// Sums panicValue × dt over living enemies inside the camera view, so panic accrues per second
    /// of visibility. For example, enemies with panicValue 3 and 5, both visible over a 0.02 s
    /// frame, deal 0.16. DealPanic is called every frame, even with zero.
    /// </summary>
    public void CheckForEnemyAttacks(float dt) {
        float panicAmount = 0f;
        foreach(var enemy in enemyList) {
            if (!enemy.IsAlive()) continue;

            if (PointOnScreen(enemy.transform.position)) {
                panicAmount += enemy.panicValue * dt;
            }
        }
        PlayerManager.Instance.DealPanic(panicAmount);
    }

    /// <summary>
    /// Returns the living on-screen enemy nearest worldPos, or null if there is none. Squared
    /// distances suffice because only their order matters, and on a tie the enemy earlier in the
    /// list is kept.
    /// </summary>
    public AEnemy GetClosestEnemyToPointAndOnScreen(Vector3 worldPos) {
        float shortestDistance = float.MaxValue;
        AEnemy result = null;

        foreach(var enemy in enemyList) {
            if (!enemy.IsAlive()) continue;

            if (PointOnScreen(enemy.transform.position)) {
                float dist = (enemy.transform.position - worldPos).sqrMagnitude;
                if (dist < shortestDistance) {
                    shortestDistance = dist;
                    result = enemy;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// x and y must lie strictly inside 0..1, and the point must be in front of the camera.
    /// </summary>
    private bool PointOnScreen(Vector3 point)
    {
        // Viewport x and y span the screen as 0..1, and z is depth along the camera's forward
        // axis, so z > 0 rejects points behind the camera that would otherwise project inside the
        // rectangle.
        Vector3 screenCoords = PlayerManager.Instance.PlayerCamera.GetComponent<Camera>().WorldToViewportPoint(point);
        if(screenCoords.x < 1f && screenCoords.x > 0f && screenCoords.y < 1f && screenCoords.y > 0f && screenCoords.z > 0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Repeat registrations are ignored, so an enemy is checked at most once per frame.
    /// </summary>
    public void RegisterEnemy(AEnemy enemy) {
        if (!enemyList.Contains(enemy))
        {
            enemyList.Add(enemy);
        }
    }

    public void UnregisterEnemy(AEnemy enemy) {
        if (enemyList.Contains(enemy))
        {
            enemyList.Remove(enemy);
        }
    }
}

/*
 * Checks room building and movement in Level_1. The starting room gets one floor, one exit for
 * each open exit in the layout, grounded renderers, an enabled spotlight, one throwable light and
 * one enemy placed away from that light. The home room holds the win trigger instead. Walking into
 * an exit fades, rebuilds the room and places the player at the exit that leads back. Player
 * movement, cursor aim and the camera are checked too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoomTests
{
    [Fact]
    public void NormalRoomsGetExitsTreesLightAndEnemiesAndTheHomeRoomTheHouse()
    {
        Game.NumWins = 0;
        Play.Load("Level_1");
        Play.Frames(1);
        var level = Play.Find<LinearWithSideRooms>();
        var spotLight = Play.Find<SimpleRoomGenerator>().spotLight;

        Assert.Single(Object.FindObjectsOfType<Floor>());
        // The start room sits at the origin, so each exit's target cell equals the delta of its
        // direction; both sides are sorted so the order of the exits does not matter.
        var targets = Object.FindObjectsOfType<Exit>().Select(e => e.TargetRoomLoc).OrderBy(c => c.x).ThenBy(c => c.y);
        var expected = level.GeneratedLayout[Vector2Int.zero].GetOpenExits().Select(d => d.LocationDelta()).OrderBy(c => c.x).ThenBy(c => c.y);
        Assert.Equal(expected, targets);
        // Every renderer in the scene must sit at ground height, and there must be one to nine of
        // them.
        var trees = Object.FindObjectsOfType<Renderer>();
        Assert.InRange(trees.Length, 1, 9);
        Assert.All(trees, t => Assert.Equal(0f, t.transform.position.y));
        var light = Assert.Single(Object.FindObjectsOfType<ThrowableEntity>());
        var enemy = Assert.Single(Object.FindObjectsOfType<SwarmEnemy>());
        // The enemy must be more than 12.2 ground units from the light.
        Assert.True(Play.Flat(enemy.transform.position, light.transform.position) > 12.2f);
        Assert.True(spotLight.enabled);

        Play.EnterRoomsToHome();
        Assert.Single(Object.FindObjectsOfType<WinTrigger>());
        Assert.False(spotLight.enabled);
        Assert.Empty(Object.FindObjectsOfType<ThrowableEntity>());
        Assert.Empty(Object.FindObjectsOfType<SwarmEnemy>());
    }

    [Fact]
    public void WalkingIntoAnExitMovesThePlayerToTheNextRoomsWayBack()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var player = Play.Find<PlayerManager>();
        var fade = Play.Find<FadePlane>().image;
        var oldLight = Play.Find<ThrowableEntity>();
        var eastExit = Object.FindObjectsOfType<Exit>().Single(e => e.TargetRoomLoc == new Vector2Int(1, 0));
        // The player starts three units west of the east exit, so holding D walks it into that
        // exit.
        Play.Teleport(player, eastExit.transform.position + new Vector3(-3f, 0f, 0f));

        Input.SetKey(KeyCode.D, true);
        Play.Frames(20);
        Input.SetKey(KeyCode.D, false);
        Assert.True(fade.enabled && fade.color.a > 0.5f);
        Play.Frames(20);

        // Unity's overloaded equality reports the destroyed light as null once the room is
        // rebuilt.
        Assert.True(oldLight == null);
        var wayBack = Object.FindObjectsOfType<Exit>().Single(e => e.TargetRoomLoc == Vector2Int.zero);
        Assert.Equal(wayBack.spawnTransform.position, player.transform.position);
        var newLight = Play.Find<ThrowableEntity>();
        // The private lightList must hold the new room's light and no destroyed entries.
        var lights = (List<Light>)typeof(EnemyManager).GetField("lightList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Find<EnemyManager>());
        Assert.Contains(newLight.entityLight, lights);
        Assert.All(lights, l => Assert.True(l != null));
    }

    [Fact]
    public void PlayerWalksOnTheGroundFacingTheCursorWithTheCameraFollowing()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var player = Play.Find<PlayerManager>();
        var camera = Play.Find<Camera>();
        var cursor = Play.Find<GameCursor>();
        var aimed = new Vector3(-3f, 0f, -2f);
        Input.mousePosition = camera.WorldToScreenPoint(aimed);
        Play.Frames(2);
        Assert.True(Play.Flat(cursor.transform.position, aimed) < 0.01f && cursor.transform.position.y == 0f);
        // The player stands at the origin, so facing the cursor means forward matches the aimed
        // direction on the ground.
        Assert.True(Play.Flat(player.transform.forward, aimed.normalized) < 0.01f);

        Input.SetKey(KeyCode.W, true);
        Play.Frames(60);
        Input.SetKey(KeyCode.W, false);
        // One second of holding W moves the player about 5 units north, keeping it on the ground.
        Assert.InRange(player.transform.position.z, 4.9f, 5.1f);
        Assert.Equal(0f, player.transform.position.y);
        Assert.Equal(20f, camera.transform.position.y);
        // The camera stays at height 20, and its z of 3 to 5 allows it to lag behind the player.
        Assert.InRange(camera.transform.position.z, 3f, 5f);
    }
}

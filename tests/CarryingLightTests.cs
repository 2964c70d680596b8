/*
 * Plays Level_1 and checks the carry and throw cycle of the first ThrowableEntity found. E does
 * nothing from afar, but one unit away the tooltip shows and E grabs the light onto the player's
 * grabbedItemAttach. W held for ten frames then leaves the player where it was. A left click fires
 * drop and throw in one frame, and still follows once the light settles within 2 flat units of the
 * cursor, with its light 0.4 above it and the tooltip hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CarryingLightTests
{
    [Fact]
    public void PlayerGrabsTheNearLightAndThrowsItToTheCursor()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var player = Play.Find<PlayerManager>();
        var light = Play.Find<ThrowableEntity>();
        var tooltip = light.GetComponent<TooltipEntity>().tooltipUI;
        var fired = new List<string>();
        light.onGrab.AddListener(() => fired.Add("grab"));
        light.onDrop.AddListener(() => fired.Add("drop"));
        light.onThrow.AddListener(() => fired.Add("throw"));
        light.onBeStill.AddListener(() => fired.Add("still"));

        Input.PressKey(KeyCode.E);
        Play.Frames(1);
        Assert.Empty(fired);
        Assert.False(tooltip.activeSelf);

        Play.Teleport(player, light.transform.position + new Vector3(-1f, 0f, 0f));
        Play.Frames(1);
        Assert.True(tooltip.activeSelf);
        Input.PressKey(KeyCode.E);
        Play.Frames(1);
        Assert.Equal(new[] { "grab" }, fired);
        Assert.Equal(player.grabbedItemAttach, light.transform.parent);
        Vector3 before = player.transform.position;
        Input.SetKey(KeyCode.W, true);
        Play.Frames(10);
        Input.SetKey(KeyCode.W, false);
        Assert.Equal(before, player.transform.position);

        // The landing is checked against the cursor's position read one frame after the mouse
        // moves, not against (-3, 0, -6) itself.
        Input.mousePosition = Play.Find<Camera>().WorldToScreenPoint(new Vector3(-3f, 0f, -6f));
        Play.Frames(1);
        Vector3 target = Play.Find<GameCursor>().transform.position;
        Input.PressMouseButton(0);
        Play.Frames(1);
        Assert.Equal(new[] { "grab", "drop", "throw" }, fired);
        Play.Frames(180);
        Assert.Equal(new[] { "grab", "drop", "throw", "still" }, fired);
        Assert.True(Play.Flat(light.transform.position, target) < 2f);
        Assert.Equal(light.transform.position + Vector3.up * 0.4f, light.entityLight.transform.position);
        Assert.False(tooltip.activeSelf);
    }
}

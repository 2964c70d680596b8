/*
 * Drives the main menu scene through its fade-in, the idle wave animation, the switch between
 * panels and the Play button, which fades out and then loads Level_1 with the player at the origin
 * and panic at zero.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void MenuFadesInSwitchesPanelsWavesAndPlayLoadsTheLevel()
    {
        Play.Load("MainMenu");
        var menu = Play.Find<MainMenu>();
        var fade = menu.fadePlane.image;
        var character = Play.Find<MakeCharacterIdle>().GetComponent<Animator>();
        Play.Frames(30);
        // Thirty frames of 1/60 second is half a second, so the fade-in is expected to be about
        // halfway through.
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.Equal(0, character.GetTriggerCount("Wave"));
        Play.Frames(32);
        Assert.False(fade.enabled);
        Assert.Equal(1, character.GetTriggerCount("Wave"));

        Play.Click("Controls");
        Assert.False(menu.mainPanel.activeSelf);
        Assert.True(menu.controlsPanel.activeSelf);
        Play.Click("Back");
        Assert.True(menu.mainPanel.activeSelf);
        Assert.False(menu.controlsPanel.activeSelf);
        // Ten more seconds of idling bring a second wave trigger.
        Play.Frames(600);
        Assert.Equal(2, character.GetTriggerCount("Wave"));

        Play.Click("Play");
        Play.Frames(30);
        Assert.Equal("MainMenu", Engine.CurrentScene);
        Assert.True(fade.enabled && fade.color.a > 0.4f);
        // The scene change waits for the fade-out, so up to 40 more frames are allowed before
        // Level_1 must be current.
        for (int i = 0; i < 40 && Engine.CurrentScene == "MainMenu"; i++)
        {
            Play.Frames(1);
        }
        Assert.Equal("Level_1", Engine.CurrentScene);
        Play.Frames(1);
        Assert.Equal(Vector3.zero, Play.Find<PlayerManager>().transform.position);
        Assert.Equal("Panic: 0", Play.Find<UIManager>().panicMeterText.text);
    }
}

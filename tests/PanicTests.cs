/*
 * Plays Level_1 to check the panic rules. Panic rises only while an enemy is on screen, only the
 * throwable light kills an enemy, a kill restores panic once, and full panic ends in a loss that
 * clears the wins. Reaching the house wins and lengthens the next level, and Escape toggles a
 * pause on both clocks.
 */
using UnityEngine;
using Xunit;

public class PanicTests
{
    [Fact]
    public void VisibleEnemiesRaisePanicPointLightsKillThemAndFullPanicLoses()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var player = Play.Find<PlayerManager>();
        var enemy = Play.Find<SwarmEnemy>();
        // With the spawn rate at 1 the enemy raises panic by about 5 over 60 frames, that is about
        // 5 per second.
        enemy.visualEffect.SetFloat("SpawnRate", 1f);
        float before = player.GetPanicVal();
        Play.Frames(60);
        Assert.InRange(player.GetPanicVal() - before, 4.9f, 5.1f);
        float shown = player.GetPanicVal();
        Play.Frames(1);
        // The meter text is checked one frame later and must show the value read before that
        // frame.
        Assert.Equal("Panic: " + shown, Play.Find<UIManager>().panicMeterText.text);

        Vector3 place = enemy.transform.position;
        var camera = Play.Find<Camera>().transform;
        // One spot is 30 units to the left and the other is 5 units behind the camera; from
        // neither spot may the enemy add panic.
        foreach (var away in new[] { place + new Vector3(-30f, 0f, 0f), camera.position - camera.forward * 5f })
        {
            enemy.transform.position = away;
            before = player.GetPanicVal();
            Play.Frames(30);
            Assert.Equal(before, player.GetPanicVal());
        }
        enemy.transform.position = place;

        var spotLight = Play.Find<SimpleRoomGenerator>().spotLight;
        spotLight.transform.position = place + Vector3.up * 2f;
        // A spot or directional light placed two units above the enemy must not kill it.
        foreach (var type in new[] { LightType.Spot, LightType.Directional })
        {
            spotLight.type = type;
            Play.Frames(2);
            Assert.True(enemy.IsAlive());
        }

        // Panic is raised first so that the 20-point restore is not clamped at zero.
        player.DealPanic(50f);
        before = player.GetPanicVal();
        // Placing the throwable light two units from the enemy on the ground kills it within two
        // frames.
        Play.Find<ThrowableEntity>().transform.position = new Vector3(place.x + 2f, 0f, place.z);
        Play.Frames(2);
        Assert.False(enemy.IsAlive());
        Assert.Equal(100f, enemy.visualEffect.GetFloat("VectorFieldIntensity"));
        // The enemy adds about 5 per second, so two frames add about 0.17 before the kill, which
        // is why a restore of 20 may read as low as 19.8.
        Assert.InRange(before - player.GetPanicVal(), 19.8f, 20f);
        Play.Frames(30);
        Assert.InRange(before - player.GetPanicVal(), 19.8f, 20f);
        // The spawn rate is still 1 about half a second after the kill and drops to 0 within 40
        // more frames.
        Assert.Equal(1f, enemy.visualEffect.GetFloat("SpawnRate"));
        Play.Frames(40);
        Assert.Equal(0f, enemy.visualEffect.GetFloat("SpawnRate"));

        // NumWins is set to 2 here so that the loss can be seen to clear it.
        Game.NumWins = 2;
        player.DealPanic(100f);
        Play.Frames(100);
        var winScreen = Play.Find<WinScreen>();
        Assert.Equal("You didn't make it home :(", winScreen.text.text);
        Assert.Equal("Main Menu", winScreen.buttonText.text);
        Assert.Equal(0, Game.NumWins);
        // After a loss, Replay goes to the main menu instead of the level.
        Play.Click("Replay");
        Play.Frames(70);
        Assert.Equal("MainMenu", Engine.CurrentScene);
    }

    [Fact]
    public void ReachingTheHouseWinsAndTheReplayIsOneRoomLonger()
    {
        Game.NumWins = 0;
        Play.Load("Level_1");
        Play.Frames(1);
        var home = Play.Find<LinearWithSideRooms>().HomeLoc;
        Play.EnterRoomsToHome();
        // The teleport disables the CharacterController while moving, so the controller does not
        // undo the jump onto the win trigger.
        Play.Teleport(Play.Find<PlayerManager>(), Play.Find<WinTrigger>().transform.position);
        Play.Frames(1);
        Assert.Equal(0f, Game.Instance.TimeScale);
        Assert.Equal(1, Game.NumWins);

        var winScreen = Play.Find<WinScreen>();
        Play.Frames(60);
        Assert.Equal(winScreen.winText1, winScreen.text.text);
        Assert.Equal("You awake in a forest...", winScreen.buttonText.text);
        Play.Frames(240);
        // Splitting on newlines and subtracting one counts the newline characters, so after five
        // seconds the text holds three line breaks.
        Assert.Equal(3, winScreen.text.text.Split('\n').Length - 1);

        Play.Click("Replay");
        Play.Frames(70);
        Assert.Equal("Level_1", Engine.CurrentScene);
        var longer = Play.Find<LinearWithSideRooms>().HomeLoc;
        // One coordinate of home is zero, so |x + y| is the distance from the start to home, which
        // is the path length minus one, and one more win adds one to it.
        Assert.Equal(System.Math.Abs(home.x + home.y) + 1, System.Math.Abs(longer.x + longer.y));
        Game.NumWins = 0;
    }

    [Fact]
    public void EscapePausesBothClocksAndTheMenuButtonUnpausesAndLeaves()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var pauseScreen = Play.Find<UIManager>().pauseScreen;
        Input.PressKey(KeyCode.Escape);
        Play.Frames(1);
        Assert.True(pauseScreen.activeSelf);
        Assert.Equal((0f, 0f), (Game.Instance.TimeScale, Time.timeScale));
        Input.PressKey(KeyCode.Escape);
        Play.Frames(1);
        Assert.False(pauseScreen.activeSelf);
        Assert.Equal((1f, 1f), (Game.Instance.TimeScale, Time.timeScale));

        Input.PressKey(KeyCode.Escape);
        Play.Frames(1);
        Play.Click("Resume");
        Assert.False(pauseScreen.activeSelf);
        Assert.Equal((1f, 1f), (Game.Instance.TimeScale, Time.timeScale));

        Input.PressKey(KeyCode.Escape);
        Play.Frames(1);
        // The time scales are back to 1 at the click, and the fade then reaches the menu within 70
        // frames.
        Play.Click("MainMenu");
        Assert.Equal((1f, 1f), (Game.Instance.TimeScale, Time.timeScale));
        Play.Frames(30);
        Assert.True(Play.Find<FadePlane>().image.color.a > 0.4f);
        Play.Frames(40);
        Assert.Equal("MainMenu", Engine.CurrentScene);
    }

    [Fact]
    public void PanicRulesIgnoreRepeatsAndStopAtZero()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var player = Play.Find<PlayerManager>();
        var enemy = Play.Find<SwarmEnemy>();
        // Registering an enemy that is already known must not double its panic gain, which stays
        // near 5 per second.
        Play.Find<EnemyManager>().RegisterEnemy(enemy);
        float before = player.GetPanicVal();
        Play.Frames(60);
        Assert.InRange(player.GetPanicVal() - before, 4.9f, 5.1f);

        player.DealPanic(50f);
        before = player.GetPanicVal();
        enemy.Kill();
        // A second Kill on a dead enemy restores nothing more.
        enemy.Kill();
        Assert.Equal(before - enemy.panicRestoreOnKill, player.GetPanicVal());
        // A reduction beyond the current value is clamped at zero.
        player.ReducePanic(1000f);
        Assert.Equal(0f, player.GetPanicVal());
    }
}

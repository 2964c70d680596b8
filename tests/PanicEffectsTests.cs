/*
 * Checks that post-processing follows panic. Chromatic aberration and colour temperature react to
 * a visible enemy, and the vignette centre moves toward the enemy on screen or back toward the
 * player. The vignette intensity settles at levels set by the panic value.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class PanicEffectsTests
{
    /// <summary>
    /// Distance in viewport units between a vignette centre and a world point projected by the
    /// scene camera; the z of the projection is dropped.
    /// </summary>
    static float Gap(Vector2 a, Vector3 point)
    {
        Vector2 viewport = Play.Find<Camera>().WorldToViewportPoint(point);
        return new Vector3(a.x - viewport.x, a.y - viewport.y, 0f).magnitude;
    }

    [Fact]
    public void RisingPanicShakesTintsAndCentresTheVignetteOnTheEnemyOnScreen()
    {
        Play.Load("Level_1");
        Play.Frames(10);
        var profile = Play.Find<PostProcessVolume>().profile;
        var aberration = profile.GetSetting<ChromaticAberration>().intensity;
        var temperature = profile.GetSetting<ColorGrading>().temperature;
        var vignette = profile.GetSetting<Vignette>();
        var player = Play.Find<PlayerManager>();
        var enemy = Play.Find<SwarmEnemy>();

        // With zero panic from the enemy, aberration must hold still across frames.
        enemy.panicValue = 0f;
        Play.Frames(2);
        float still = aberration.value;
        Play.Frames(10);
        Assert.Equal(still, aberration.value);

        enemy.panicValue = 5f;
        float warm = temperature.value;
        float enemyGap = Gap(vignette.center.value, enemy.transform.position);
        Play.Frames(30);
        Assert.True(aberration.value > still + 0.1f);
        Assert.True(temperature.value < warm);
        Assert.True(Gap(vignette.center.value, enemy.transform.position) < enemyGap);

        // Forty units to the left takes the enemy out of view, so the effects ease back and the
        // vignette heads toward the player.
        enemy.transform.position += new Vector3(-40f, 0f, 0f);
        float shaken = aberration.value;
        float cold = temperature.value;
        float playerGap = Gap(vignette.center.value, player.transform.position);
        Play.Frames(60);
        Assert.True(aberration.value < shaken);
        Assert.True(temperature.value > cold);
        Assert.True(Gap(vignette.center.value, player.transform.position) < playerGap);

        // Dealing 70 minus the current value sets panic to exactly 70, and after 15 seconds the
        // intensity has settled just under 0.5.
        player.DealPanic(70f - player.GetPanicVal());
        Play.Frames(900);
        Assert.InRange(vignette.intensity.value, 0.49f, 0.5f);
        player.ReducePanic(100f);
        Play.Frames(900);
        Assert.InRange(vignette.intensity.value, 0.15f, 0.16f);
    }
}

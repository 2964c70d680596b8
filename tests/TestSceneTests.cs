/*
 * Runs three small scenes. GeneratorTest must log one line for each generated room with its cell
 * and world position. RoomGeneratorTest must build four exits under the test object. SpotlightTest
 * must place the spotlight, aim it and set its intensity from the floor's settings.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TestSceneTests
{
    [Fact]
    public void TestScenesLogTheLayoutBuildAFourExitRoomAndAimTheSpotlightHome()
    {
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured only while the scene loads and runs one frame, and it is
        // restored before any assertion can fail.
        Console.SetOut(log);
        Play.Load("GeneratorTest");
        Play.Frames(1);
        Console.SetOut(console);
        var layout = Play.Find<LinearWithSideRooms>().GeneratedLayout;
        var lines = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(layout.Count, lines.Length);
        // Rooms are 50 units apart, so cell (1, 0) must log as starting at (50, 0, 0).
        Assert.All(layout.Keys, cell => Assert.Contains(lines, l => l.StartsWith(cell + " at " + new Vector3(cell.x * 50f, 0f, cell.y * 50f))));

        Play.Load("RoomGeneratorTest");
        Play.Frames(1);
        var exits = UnityEngine.Object.FindObjectsOfType<Exit>();
        Assert.Equal(4, exits.Length);
        Assert.All(exits, e => Assert.Equal(Play.Find<RoomGeneratorTest>().transform, e.transform.parent));

        Play.Load("SpotlightTest");
        var tester = Play.Find<SpotlightTester>();
        var floor = tester.floor;
        Vector3 center = floor.generationBounds.center + floor.transform.position;
        // The spotlight is expected one radius along +x from the centre of the generation bounds
        // and raised by the spotlight height.
        Vector3 expected = center + new Vector3(floor.spotlightRadius, floor.spotlightHeight, 0f);
        Assert.True((tester.spotlight.transform.position - expected).magnitude < 0.001f);
        Vector3 target = center + Vector3.up * floor.spotlightTargetOffset;
        // It must point at the centre raised by the target offset, to within 0.001.
        Assert.True((tester.spotlight.transform.forward - (target - expected).normalized).magnitude < 0.001f);
        Assert.Equal(tester.spotlight.intensity, floor.spotlightIntensity);
    }
}

/*
 * Checks level generation against the seeded random draws and checks the helpers that generation
 * relies on. The first test loads the level twice with different win counts and replays the
 * generator's first two draws. From these it checks the straight critical path, the home room at
 * its end, the room count and that every open exit is matched by its opposite. The other tests
 * check direction rules and random draws, and check that the game's component loop starts late
 * registrations, defers removals and keeps ticking when a component throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelLayoutTests
{
    [Fact]
    public void LayoutIsAStraightPathToHomeWithPairedExitsAndTheDrawnSideRooms()
    {
        var pathLengths = new List<int>();
        foreach (int wins in new[] { 0, 2 })
        {
            Game.NumWins = wins;
            Play.Load("Level_1");
            Play.Frames(1);
            var level = Play.Find<LinearWithSideRooms>();
            var layout = level.GeneratedLayout;
            // Seed 7 matches Play.Load's default seed, so these two draws are expected to equal
            // the level's own first draws: path length 3 or 4 plus the wins, and side rooms 1 or 2
            // plus half the wins.
            var rand = new System.Random(7);
            int pathLength = rand.Range(3, 5) + wins;
            int sideRooms = rand.Range(1, 3) + wins / 2;
            pathLengths.Add(pathLength);

            // Home lies on a straight line from the origin, so one of its coordinates is zero and
            // its signs give the unit step of the path; the path may run north, east or south but
            // never west.
            var step = new Vector2Int(Math.Sign(level.HomeLoc.x), Math.Sign(level.HomeLoc.y));
            Assert.Contains(step, new[] { new Vector2Int(0, 1), new Vector2Int(1, 0), new Vector2Int(0, -1) });
            var cell = Vector2Int.zero;
            // After the loop, cell has moved pathLength steps, so cell minus one step is the last
            // room visited, which must be home.
            for (int i = 0; i < pathLength; i++, cell += step)
            {
                Assert.True(layout[cell].CriticalPathRoom);
                Assert.Equal(i == pathLength - 1, layout[cell].HomeRoom);
            }
            Assert.Equal(level.HomeLoc, cell - step);
            Assert.Equal(pathLength, layout.Values.Count(r => r.CriticalPathRoom));
            Assert.Equal(pathLength + sideRooms, layout.Count);

            // Each open exit must lead to a neighbour with the opposite exit open, and the lookup
            // also needs that neighbour to be in the layout.
            foreach (var room in layout)
            {
                foreach (var exit in room.Value.GetOpenExits())
                {
                    Assert.Contains(exit.Opposite(), layout[room.Key + exit.LocationDelta()].GetOpenExits());
                }
            }
        }
        // Both loads draw the same values from seed 7, so two extra wins lengthen the path by
        // exactly two.
        Assert.Equal(pathLengths[0] + 2, pathLengths[1]);
        // NumWins is static and outlives the test, so it is reset for the tests that follow.
        Game.NumWins = 0;
    }

    [Fact]
    public void DirectionsAndRandomDrawsKeepTheirRules()
    {
        Assert.Equal(Direction.South, Direction.North.Opposite());
        Assert.Equal(Direction.East, Direction.West.Opposite());
        // Seven is cast to a Direction value, and Opposite is expected to reject it.
        Assert.Throws<ArgumentException>(() => ((Direction)7).Opposite());
        // A change of one in x gives East even when y changes by five, while a change of two in x
        // is rejected.
        Assert.Equal(Direction.East, Vector2Int.zero.DirectionTo(new Vector2Int(1, 5)));
        Assert.Equal(Direction.South, new Vector2Int(2, 2).DirectionTo(new Vector2Int(2, 1)));
        Assert.Throws<ArgumentException>(() => Vector2Int.zero.DirectionTo(new Vector2Int(2, 0)));

        var rand = new System.Random(1);
        // Across 200 draws only 3 and 4 appear, so the upper bound of Range is exclusive, while an
        // equal pair such as (5, 5) returns that bound.
        Assert.Equal(new[] { 3, 4 }, Enumerable.Range(0, 200).Select(_ => rand.Range(3, 5)).Distinct().OrderBy(n => n));
        Assert.Equal(5, rand.Range(5, 5));
        var names = new List<string> { "a", "b", "c" };
        // The list is already sorted, so it can be compared with the sorted distinct draws, and
        // every element must turn up at least once.
        Assert.Equal(names, Enumerable.Range(0, 200).Select(_ => rand.Draw(names)).Distinct().OrderBy(s => s));
        Assert.Throws<ArgumentOutOfRangeException>(() => rand.Draw(new List<string>()));
    }

    /// <summary>
    /// Counts each lifecycle call, and onUpdate lets a test inject behaviour into the update tick.
    /// </summary>
    class Probe : IGameComponent
    {
        public int starts, updates, unregisters;
        public Action<Probe> onUpdate;

        public void OnStart() => starts++;
        public void OnUnregister() => unregisters++;
        public void OnUpdate(float dt)
        {
            updates++;
            onUpdate?.Invoke(this);
        }
    }

    [Fact]
    public void GameStartsLateComponentsDefersRemovalsAndTicksPastExceptions()
    {
        Play.Load("Level_1");
        Play.Frames(1);
        var game = Game.Instance;
        var leaving = new Probe { onUpdate = p => game.UnregisterComponent(p) };
        var failing = new Probe { onUpdate = p => throw new Exception("probe") };
        var steady = new Probe();
        game.RegisterComponent(leaving);
        game.RegisterComponent(failing);
        game.RegisterComponent(steady);
        // The game is already running, so registration is expected to call OnStart at once rather
        // than on a later frame.
        Assert.Equal(1, leaving.starts);

        Play.Frames(1);
        // The probe unregistered itself during this tick but has not yet been told, and steady
        // still updated although failing threw in the same tick.
        Assert.Equal((1, 0), (leaving.updates, leaving.unregisters));
        Assert.Equal(1, steady.updates);

        Play.Frames(1);
        // The deferred removal lands on the next tick, so leaving is told once and is not updated
        // again.
        Assert.Equal((1, 1), (leaving.updates, leaving.unregisters));
        Assert.Equal(2, steady.updates);
    }
}

/*
 * Drives the Game scene through the command reader. Draw turns world points into touch and drag
 * commands. The checks read the active scene's root objects named Line, the box colliders on their
 * children and the painter's private ink total. Every test first calls Game, which writes the
 * level into the current_level pref and then reloads the scene, so no line carries over between
 * tests.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("App")]
public class DrawTests
{
    static LinePainter Game(int level)
    {
        PlayerPrefs.SetInt("current_level", level);
        App.Load("Game");
        return App.Find<LinePainter>("LinePainter");
    }

    /// <summary>
    /// touch at the first world point, drag through the rest (192 px a unit around the screen centre).
    /// </summary>
    static string Draw(params (float x, float y)[] points)
    {
        // Example: world point (0.5, 0) becomes 540 + 0.5 × 192 = 636 and 960 + 0 = 960, so it
        // reads "drag 636 960". The 192 matches the stub camera: a 1920 px screen height over
        // twice its default size of 5. Invariant culture keeps a dot as the decimal mark.
        return string.Join(";", points.Select((p, i) => (i == 0 ? "touch " : "drag ")
            + (540 + p.x * 192).ToString(CultureInfo.InvariantCulture) + " " + (960 + p.y * 192).ToString(CultureInfo.InvariantCulture)));
    }

    static List<LineRenderer> Lines()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == "Line")
            .Select(g => g.GetComponent<LineRenderer>()).ToList();
    }

    static List<BoxCollider2D> Segments(LineRenderer line)
    {
        return line.transform.Cast<Transform>().Select(t => t.GetComponent<BoxCollider2D>()).ToList();
    }

    static float Ink(LinePainter painter)
    {
        // The field is read by reflection and unboxed straight to float, so renaming it or
        // changing its type makes this throw rather than fail an assertion.
        return (float)typeof(LinePainter).GetField("totalConsumedInk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(painter);
    }

    [Fact]
    public void DragDrawsALineThatTurnsSolidOnRelease()
    {
        Game(1);
        var added = new List<object>();
        // Listeners go onto Reg's static events and are taken off in finally, so counts from other
        // tests cannot leak in.
        Reg.EventDispatcher.AddEventListener("add_line", e => added.Add(e.Data));
        int starts = 0, firstLines = 0, ends = 0;
        UnityEngine.Events.UnityAction start = () => starts++, first = () => firstLines++, end = () => ends++;
        Reg.OnLevelStartPainting.AddListener(start);
        Reg.OnGameStartDrawing.AddListener(first);
        Reg.OnDrawEnded.AddListener(end);
        try
        {
            // The repeated point (0.5, 0) adds no position, so four points give three positions
            // and two segments; their colliders stay off until release.
            App.Run(Draw((0, 0), (0.5f, 0), (0.5f, 0), (1, 0)));
            LineRenderer line = Lines().Single();
            Assert.Equal(3, line.positionCount);
            Assert.Equal(2, Segments(line).Count);
            Assert.All(Segments(line), c => Assert.False(c.enabled));

            App.Run("release");
            var body = line.GetComponent<Rigidbody2D>();
            Assert.All(Segments(line), c => Assert.True(c.enabled));
            Assert.Equal(1f, body.mass, 3);
            Assert.Equal(1f, body.gravityScale);
            Assert.Same(body, Assert.Single(added));

            // A second stroke starts no new level painting and no new first line, so starts and
            // firstLines stay at 1 while ends reaches 2.
            App.Run(Draw((0, -1), (1, -1)) + ";release");
            Assert.Equal(2, Lines().Count);
            Assert.Equal((1, 1, 2), (starts, firstLines, ends));
        }
        finally
        {
            Reg.OnLevelStartPainting.RemoveListener(start);
            Reg.OnGameStartDrawing.RemoveListener(first);
            Reg.OnDrawEnded.RemoveListener(end);
        }
    }

    [Fact]
    public void HintReplacesTheLineWithTheZonePathAndRemovesTheZone()
    {
        LinePainter painter = Game(1);
        // With no zone given, no line appears.
        painter.UseHint(null, true);
        Assert.Empty(Lines());

        painter.UseHint(App.Find<SensitiveZone>("HintZone"), true);
        Engine.Frame();

        LineRenderer line = Lines().Single();
        // The path runs from x = -2 to x = 2 at y = -3 in steps of 0.2: 4 / 0.2 = 20 steps, so 21
        // positions.
        Assert.Equal(21, line.positionCount);
        Assert.Equal(-2f, line.GetPosition(0).x, 3);
        Assert.Equal(2f, line.GetPosition(20).x, 3);
        for (int i = 1; i < line.positionCount; i++)
        {
            Assert.Equal(0.2f, Vector3.Distance(line.GetPosition(i - 1), line.GetPosition(i)), 3);
            Assert.Equal(-3f, line.GetPosition(i).y, 3);
        }
        Assert.All(Segments(line), c => Assert.True(c.enabled));
        Assert.Equal(1f, line.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(0f, Ink(painter));
        Assert.Null(GameObject.Find("HintZone"));
    }

    [Fact]
    public void HintWithoutWakeUpRemovesTheDrawnLineAndLeavesItsOwnAsleep()
    {
        LinePainter painter = Game(1);
        App.Run(Draw((0, 0), (1, 0)) + ";release");

        // With false as the second argument, the line drawn before is gone, and the zone's line
        // keeps its colliders off and gravity scale 0.
        painter.UseHint(App.Find<SensitiveZone>("HintZone"), false);
        Engine.Frame();

        LineRenderer line = Assert.Single(Lines());
        Assert.Equal(21, line.positionCount);
        Assert.All(Segments(line), c => Assert.False(c.enabled));
        Assert.Equal(0f, line.GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void StepThroughAReleasedLineIsOnlyPreviewed()
    {
        Game(1);
        App.Run(Draw((-1, 0), (1, 0)) + ";release");

        // This stroke crosses the released horizontal line at (0, 0). Only its first point is kept
        // on the line, and the TempLine object previews the rest, here ending at y = 1.
        App.Run(Draw((0, -1), (0, 1)));
        LineRenderer second = Lines().Last();
        Assert.Equal(1, second.positionCount);
        Assert.Empty(Segments(second));
        Assert.Equal(1f, GameObject.Find("TempLine").GetComponent<LineRenderer>().GetPosition(1).y, 3);

        App.Run("release");
        Assert.Null(GameObject.Find("TempLine"));
    }

    [Theory]
    [InlineData(-1f, 2.5f, false)]
    [InlineData(0f, -3f, true)]
    public void StrokeStartsOffCollidersOrOnTheHintZone(float x, float y, bool draws)
    {
        Game(2);
        App.Run(Draw((x, y), (x + 0.2f, y)) + ";release");
        Assert.Equal(draws, Lines().Any());
    }

    [Fact]
    public void InkCountsWholeTenthsAndCarriesTheRest()
    {
        LinePainter painter = Game(1);
        // 0.35 units gives 3 whole tenths, with 0.05 carried. Going on to 0.62 adds 0.27 + 0.05 =
        // 0.32, three more, for 6; without the carry it would be 5.
        App.Run(Draw((0, 0), (0.35f, 0)));
        Assert.Equal(3f, Ink(painter));

        // Replacing touch with drag continues the same stroke instead of starting a new one.
        App.Run(Draw((0.62f, 0)).Replace("touch", "drag") + ";release");
        Assert.Equal(6f, Ink(painter));
    }

    [Fact]
    public void ShortLineWeighsHalf()
    {
        Game(1);
        App.Run(Draw((0, 0), (0.25f, 0)) + ";release");
        Assert.Equal(0.5f, Lines().Single().GetComponent<Rigidbody2D>().mass, 3);
    }
}

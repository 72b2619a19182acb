/*
 * Drives the example through Program.Command as if a player typed each line, and checks what
 * Engine.log recorded. Engine keeps its scene, objects and log in static state, so tests run one
 * at a time. Each test rebuilds the example through Program.Start, or through Menu, which also
 * waits out the first screen. Type clears the log, runs the lines and their frames, and returns
 * only their output. Clicks turns "ij" cell strings into click commands, Placed reads cells back
 * out of placement lines, and Grid and Target give a cell's small grid and the grid a move there
 * sends play to.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in keeps one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of shared/JOBS.md, typed into the example as a player would, then the rules they rest on.</summary>
public class Jobs
{
    // The two-player games below, as cells "ij" in the order they are clicked, X first.
    const string XWinsGrid0 = "22 66 00 01 04 03 11";
    const string XWins = "00 20 70 30 02 18 47 33 01 05 06 31 04 25 77 34 14 35 07 03 08 64 24";
    const string OWins = "32 07 03 01 04 05 28 78 38 06 21 84 65 08 37 25 67 15 36 02 31 00";
    // Grid 8 fills with no line: move 33 sends X there, and it counts for the draw.
    const string Draw = "88 87 85 66 20 82 86 81 63 22 67 25 77 55 76 40 52 78 58 68 16 42 47 35 07 15 56 80 24 83 64 05 28 41 44 53 00 12 38 06 10 71 34 32 18 04 74 45 08";
    // Grid 2 fills with no line, and X's last move sends O there.
    const string FullGrid2 = "06 02 27 65 17 35 08 16 32 28 68 18 38 26 62 07 05";

    /// <summary>Types the lines and returns what they printed.</summary>
    static List<string> Type(params string[] lines)
    {
        // Clearing first means the returned copy holds only these lines, and the copy survives the
        // next call's clear.
        Engine.log.Clear();
        foreach (var line in lines)
        {
            Program.Command(line);
        }
        return Engine.log.ToList();
    }

    /// <summary>
    /// Each token is a row digit then a column digit, so "47" becomes "click cell 4 7".
    /// </summary>
    static string[] Clicks(string cells) => cells.Split(' ').Select(c => $"click cell {c[0]} {c[1]}").ToArray();

    /// <summary>The start command's first scene, past the first screen.</summary>
    static void Menu()
    {
        Program.Start();
        // After 3 s of frames QP is shown, so the menu buttons under it can be clicked.
        Type("wait 3");
    }

    /// <summary>
    /// Find skips inactive objects, so this is false both for a hidden object and for a missing
    /// one.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static play Cell(int i, int j) => GameObject.Find($"cell {i} {j}").GetComponent<play>();

    /// <summary>
    /// Small grids are numbered row by row: cell 4 7 is in 4/3*3 + 7/3 = 5.
    /// </summary>
    static int Grid(int i, int j) => i / 3 * 3 + j / 3;

    /// <summary>The small grid a move at cell (i, j) sends the other player to.</summary>
    static int Target(int i, int j) => i % 3 * 3 + j % 3;

    /// <summary>The cells that "placed x/o at (j, -i)" lines name.</summary>
    static (int i, int j)[] Placed(IEnumerable<string> log, string piece) => log
        .Where(l => l.StartsWith($"placed {piece} at ("))
        .Select(l => l[(l.IndexOf('(') + 1)..^1].Split(", ").Select(int.Parse).ToArray())
        .Select(p => (-p[1], p[0])).ToArray();

    [Fact]
    public void FirstScreenGivesWayToTheMenuAfterThreeSeconds()
    {
        Program.Start();
        Type("wait 2.9");
        Assert.True(Shown("CA"));
        Assert.False(Shown("QP"));
        // After 29 frames the first screen is still up; one more 100 ms frame prints exactly these
        // two lines.
        Assert.Equal(new[] { "hidden CA", "shown QP" }, Type("wait 0.1"));
    }

    [Fact]
    public void MusicTogglesWithTheMutedMark()
    {
        Program.Start();
        // Start's load of scene 0 starts the music while the menu is built.
        Assert.Contains("music started", Engine.log);
        Type("wait 3");
        Assert.Equal(new[] { "music stopped", "shown fa" }, Type("click Music"));
        Assert.Equal(new[] { "music started", "hidden fa" }, Type("click Music"));
    }

    [Theory]
    [InlineData("playAI", 1, "me")]
    [InlineData("oneplay", 2, "gamemanger")]
    [InlineData("gotohelp", 3, "Help")]
    public void MenuOpensEachScene(string button, int scene, string shown)
    {
        Menu();
        // LoadScene only records the index; the first frame of the click's 0.2 s wait loads it, so
        // the load line comes first.
        Assert.Equal("loaded scene " + scene, Type("click " + button)[0]);
        Assert.True(Shown(shown));
    }

    /// <summary>
    /// Row-major, in the same order as the board's list, so sequence comparisons line up.
    /// </summary>
    static IEnumerable<(int i, int j)> AllCells() => Enumerable.Range(0, 81).Select(k => (k / 9, k % 9));

    static IEnumerable<(int i, int j)> OpenCells() => AllCells().Where(c => Cell(c.i, c.j).canbedown);

    [Theory]
    [InlineData(1, "27 02 24 31 34 46 72 64 30 67 60 11 26 45 66 80")]
    [InlineData(2, "06 02 24 32 53 36 60 30 64 87 43 65 56 78 03 81 86 44 23 62 58 04 33 05 57 88 26")]
    [InlineData(3, "17 01 23 32 46 35")]
    public void AIAnswersEachMoveOnAnEmptyCellOfItsGrid(int hard, string cells)
    {
        Menu();
        Type("click playAI", "click first true");
        Assert.False(Shown("me"));
        Assert.True(Shown("t"));
        Type($"click choose {hard}");
        Assert.True(Shown("gamemanger"));
        Assert.False(Shown("t"));
        // The game starts in small grid 2.
        Assert.All(OpenCells(), c => Assert.Equal(2, Grid(c.i, c.j)));
        Assert.Equal(9, OpenCells().Count());
        var taken = new HashSet<(int, int)>();
        foreach (var c in cells.Split(' '))
        {
            int i = c[0] - '0', j = c[1] - '0';
            Assert.True(Cell(i, j).canbedown);
            int target = Target(i, j);
            // Read before the click, since the click itself may decide the target grid; the log
            // check below covers that case.
            bool decided = Shown($"lan {target}") || Shown($"hong {target}");
            var log = Type($"click cell {i} {j}");
            // Against the AI the player's pieces are o: each click places exactly one o, and the
            // AI places exactly one x.
            Assert.Equal((i, j), Assert.Single(Placed(log, "o")));
            var x = Assert.Single(Placed(log, "x"));
            // A decided target grid lets the AI pick another one.
            if (!decided && !log.Contains($"shown hong {target}"))
            {
                // Otherwise the AI's x must land in the grid the player's cell sends it to; a
                // click at 2 7 sends it to grid 2%3*3 + 7%3 = 7.
                Assert.Equal(target, Grid(x.i, x.j));
            }
            // HashSet.Add returns false for a cell already taken, so any cell played twice fails
            // the test.
            Assert.True(taken.Add((i, j)) && taken.Add(x));
        }
    }

    [Fact]
    public void AIMovesFirstWhenThePlayerIsSecond()
    {
        Menu();
        // The log of the three commands together holds one x, the AI's opening move.
        var x = Assert.Single(Placed(Type("click playAI", "click first false", "click choose 2"), "x"));
        Assert.Equal(2, Grid(x.i, x.j));
        Assert.All(OpenCells(), c => Assert.Equal(Target(x.i, x.j), Grid(c.i, c.j)));
    }

    [Fact]
    public void AIPicksAnotherGridWhenItsGridIsDecided()
    {
        Menu();
        Type("click playAI", "click first true", "click choose 3");
        var cells = Clicks("27 01 13 30 55 36 80 85 87 14 00 16 54 06 57 07");
        var log = Type(cells);
        // Every cell either side has placed, so the AI's next cell can be checked as new.
        var taken = Placed(log, "x").Concat(Placed(log, "o")).ToHashSet();
        Assert.True(Shown("lan 0"));
        // Cell 6 0 sends the AI to grid 0, which is decided.
        var x = Assert.Single(Placed(Type("click cell 6 0"), "x"));
        Assert.NotEqual(0, Grid(x.i, x.j));
        Assert.DoesNotContain(x, taken);
    }

    [Fact]
    public void TwoPlayersAlternateAndAreSentToTheMatchingGrid()
    {
        Menu();
        Type("click oneplay");
        Assert.Equal(81, OpenCells().Count());
        // Cell 4 7 is cell 1*3+1 of its small grid, so O is sent to grid 4.
        Assert.Equal(new[] { "placed x at (7, -4)", "placed tishi at (-0.24, -0.03)" }, Type("click cell 4 7"));
        // Only grid 4's nine cells stay open, listed in row order.
        Assert.Equal(AllCells().Where(c => Grid(c.i, c.j) == 4), OpenCells());
        // The previous tishi is removed before a new one is placed.
        Assert.Equal(new[] { "placed o at (3, -3)", "removed tishi", "placed tishi at (-3.54, 3.08)" }, Type("click cell 3 3"));
        Assert.Equal("placed x at (0, 0)", Type("click cell 0 0")[0]);
    }

    [Fact]
    public void OnlyAnOpenCellIsHighlighted()
    {
        Menu();
        Type("click oneplay");
        Assert.Equal(new[] { "shown bian 0 0" }, Type("enter cell 0 0"));
        Assert.Equal(new[] { "hidden bian 0 0" }, Type("exit cell 0 0"));
        Type("click cell 0 0");
        // X at 0 0 sends O to grid 0, so cell 8 8 in grid 8 is closed and pointing at it prints
        // nothing.
        Assert.Empty(Type("enter cell 8 8"));
    }

    [Fact]
    public void AWonSmallGridShowsItsWinnersMark()
    {
        Menu();
        Type("click oneplay");
        Assert.Contains("shown lan 0", Type(Clicks(XWinsGrid0)));
        // Menu rebuilds from scratch: Register overwrites the builders and Load clears every
        // object.
        Menu();
        Type("click oneplay");
        // O's cells 0 7, 0 6 and 0 8 win grid 2.
        Assert.Contains("shown hong 2", Type(Clicks(OWins)));
    }

    [Theory]
    [InlineData(XWins, "xwin")]
    [InlineData(OWins, "owin")]
    [InlineData(Draw, "ping")]
    public void TheGameEndsAndReturnsToTheMenu(string cells, string end)
    {
        Menu();
        Type("click oneplay");
        var log = Type(Clicks(cells));
        // One piece per click: no click in these games is ignored.
        Assert.Equal(cells.Split(' ').Length, Placed(log, "x").Length + Placed(log, "o").Length);
        Assert.Equal($"placed {end} at (0, 0)", log.Last());
        // Each click already waited 0.2 s, so there is no reload in the 2.7 s after the last
        // click, but one within 3.2 s, as the first line of that wait.
        Assert.DoesNotContain("loaded scene 0", Type("wait 2.5"));
        Assert.Equal("loaded scene 0", Type("wait 0.5")[0]);
    }

    [Fact]
    public void BackAsksBeforeReturningToTheMenu()
    {
        Menu();
        Type("click oneplay");
        Assert.Equal(new[] { "shown yesorno" }, Type("click backtomin"));
        Assert.Equal(new[] { "hidden yesorno" }, Type("click ysorno false"));
        Type("click backtomin");
        Assert.Equal("loaded scene 0", Type("click ysorno true")[0]);
    }

    [Fact]
    public void TutorialPartOneWaitsForTheBoardThenOpensPartTwo()
    {
        Menu();
        // The load of scene 3 already shows helplist 0, with no click.
        Assert.Equal(new[] { "loaded scene 3", "shown helplist 0" }, Type("click gotohelp"));
        Assert.Equal(new[] { "hidden helplist 0", "shown helplist 1" }, Type("click Help"));
        Type("click Help");
        // After two Help clicks, further ones print nothing until the board cell is played.
        Assert.Empty(Type("click Help"));
        Assert.Equal(new[] { "placed x at (0, 0)", "hidden helplist 2", "shown helplist 3" }, Type("click play1 true"));
        Type("click Help");
        // Still unclickable here: the click prints nothing.
        Assert.Empty(Type("click play1 false"));
        Assert.Equal(new[] { "hidden helplist 4", "shown helplist 5", "shown o" }, Type("click Help"));
        Assert.Empty(Type("click Help"));
        Assert.Equal(new[] { "loaded scene 4", "shown helplist 0" }, Type("click play1 false"));
    }

    [Fact]
    public void TutorialPartTwoWaitsForEachCellThenReturnsToTheMenu()
    {
        Program.Start();
        // Start is needed only to register the builders; loading scene 4 directly skips the menu
        // and part one.
        Engine.Load(4);
        Type("wait 0.1");
        Assert.Equal(new[] { "hidden helplist 0", "shown helplist 1" }, Type("click Help2"));
        Assert.Empty(Type("click Help2", "click ceshi 2"));
        Assert.Equal(new[] { "placed x at (0, 0)", "hidden helplist 1", "shown helplist 2" }, Type("click ceshi 1"));
        Assert.Empty(Type("click ceshi 1"));
        Assert.Equal(new[] { "hidden helplist 2", "shown helplist 3" }, Type("click Help2"));
        Assert.Empty(Type("click Help2"));
        Assert.Equal(new[] { "placed x at (0, 0)", "hidden helplist 3", "shown helplist 4" }, Type("click ceshi 2"));
        // The last Help2 click reloads scene 0, whose build starts the music again.
        Assert.Equal(new[] { "hidden helplist 4", "shown helplist 5", "loaded scene 0", "music started" }, Type("click Help2"));
    }

    [Fact]
    public void AClickOnAClosedCellIsNotPlayedWhenItOpens()
    {
        Menu();
        // X takes 0 0, which sends O to grid 0, so the click on 4 4 in grid 4 is ignored.
        Type("click oneplay", "click cell 0 0", "click cell 4 4");
        // O at 1 1 sends X to grid 4, which opens cell 4 4.
        Assert.Equal(new[] { "placed o at (1, -1)", "removed tishi", "placed tishi at (-0.24, -0.03)" }, Type("click cell 1 1"));
        // Open now, yet the earlier click left no piece: the only o placed was at 1 1.
        Assert.True(Cell(4, 4).canbedown);
    }

    [Theory]
    // O at 3 3 sends X back to grid 0, which X has won.
    [InlineData(XWinsGrid0 + " 33")]
    [InlineData(FullGrid2)]
    public void ADecidedTargetGridOpensOnlyEmptyCells(string cells)
    {
        Menu();
        Type("click oneplay");
        Type(Clicks(cells));
        // Every cell played, as (row, column) from its two digits.
        var taken = cells.Split(' ').Select(c => (c[0] - '0', c[1] - '0'));
        // When the target grid is decided, every empty cell on the board opens, in row order.
        Assert.Equal(AllCells().Except(taken), OpenCells());
        // A click on a taken cell places nothing.
        Assert.Empty(Type($"click cell {cells[0]} {cells[1]}"));
    }
}

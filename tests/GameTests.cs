/*
 * These tests play the example's scenes through Engine with clicks, keys and frames, just as a
 * player would. They read the game's static state, Generate.matrix and Block.colClick, and find
 * the object in cell i, j by a point test at (i * 10, j * 10). Each test starts from the
 * constructor, which resets the static fields and loads the level. Logged captures the console
 * output that Debug.Log and OpenURL write.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's scenes as a player does; one class, as the scripts' static fields live on
/// between tests. Each test starts on a new 5 x 5 level with the camera at 0, 0.
/// </summary>
public class GameTests
{
    // The code that one clockwise quarter turn gives each code.
    static readonly int[] turned = { 0, 2, 1, 5, 6, 4, 3 };

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; Load also runs
    /// the scene's Start methods.
    /// </summary>
    public GameTests()
    {
        Engine.scenes = Scenes.Build;
        Generate.worldSize = 5;
        Generate.flag = false;
        Engine.Load(0);
    }

    /// <summary>
    /// The stub's Raycast returns the active sprite whose 10 x 10 square holds the point, or null
    /// when no sprite does; At(10, 10) is cell 1, 1.
    /// </summary>
    static GameObject At(float x, float y)
    {
        return Physics2D.Raycast(new Vector2(x, y), Vector2.zero).transform?.gameObject;
    }

    static Generate Level()
    {
        // Single throws unless exactly one Generate is loaded, so this fails while the menu is the
        // loaded scene.
        return Engine.objects.Select(o => o.GetComponent<Generate>()).Single(g => g != null);
    }

    static int Tiles()
    {
        // Only tiles carry Block, so a 5 x 5 level gives 25 cells minus the valve's cell, 24.
        return Engine.objects.Count(o => o.GetComponent<Block>() != null);
    }

    static void Solve()
    {
        for (int i = 0; i < Generate.worldSize; i++)
        {
            for (int j = 0; j < Generate.worldSize; j++)
            {
                // Only the corner codes 3 to 6 are clicked; by the turned table, two clicks swap 3
                // with 4 and 5 with 6.
                if (Generate.matrix[i, j] >= 3 && Generate.matrix[i, j] <= 6)
                {
                    Engine.Click(i * 10, j * 10);
                    Engine.Click(i * 10, j * 10);
                }
            }
        }
    }

    static string Logged(Action action)
    {
        // The old writer is kept so that finally can put it back even if the action throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void NewLevelHasTheValveTopLeftAndATileInEveryOtherCell()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                GameObject cell = At(i * 10, j * 10);
                // The valve is at i 0, j 4, the top left, as Screen lists higher y first.
                bool valve = i == 0 && j == 4;
                Assert.Equal(valve, cell.GetComponent<Ventel>() != null);
                Assert.Equal(valve ? "valve" : "pipe" + Generate.matrix[i, j], cell.GetComponent<SpriteRenderer>().sprite.name);
            }
        }
        Assert.Equal(24, Tiles());
    }

    [Fact]
    public void ClickTurnsTheTileClockwiseCountsTheClickAndLogsTheNewCode()
    {
        // colClick is static and keeps its count from earlier tests, so only the increase is
        // checked.
        int code = Generate.matrix[1, 1], clicks = Block.colClick;
        string log = Logged(() => Engine.Click(10, 10));
        Assert.Equal(turned[code], Generate.matrix[1, 1]);
        // One clockwise quarter turn from 0 is -90 degrees, which wraps to 270.
        Assert.Equal(270, At(10, 10).transform.turn);
        Assert.Equal(clicks + 1, Block.colClick);
        Assert.Equal(turned[code] + Environment.NewLine, log);
    }

    [Fact]
    public void FourClicksBringACornerBackAndTwoAStraight()
    {
        Generate.matrix[1, 1] = 3;
        Generate.matrix[2, 1] = 1;
        int[] corner = new int[4], straight = new int[2];
        for (int k = 0; k < 4; k++)
        {
            Engine.Click(10, 10);
            corner[k] = Generate.matrix[1, 1];
        }
        for (int k = 0; k < 2; k++)
        {
            Engine.Click(20, 10);
            straight[k] = Generate.matrix[2, 1];
        }
        // 3 goes to 5, then 4, then 6 and back to 3, as in turned; a straight goes 1 to 2 and back
        // to 1.
        Assert.Equal(new[] { 5, 4, 6, 3 }, corner);
        Assert.Equal(new[] { 2, 1 }, straight);
        // Four quarter turns wrap the tile's angle back to 0.
        Assert.Equal(0, At(10, 10).transform.turn);
    }

    [Fact]
    public void ValveLightsTheJoinedTilesAndShowsEndGameWhenThePathIsBroken()
    {
        Solve();
        // Code 6 opens right and down, away from both neighbours of the bottom-right cell.
        Generate.matrix[4, 0] = 6;
        // A click on the valve at (0, 40) runs the path check.
        Engine.Click(0, 40);
        GameObject[] lit = Engine.objects.Where(o => o.GetComponent<SpriteRenderer>()?.sprite.name.StartsWith("lit") == true).ToArray();
        Assert.Contains(At(0, 30), lit);
        Assert.DoesNotContain(At(40, 0), lit);
        // The path's corners, turned by Solve, are among them.
        Assert.All(lit, o => Assert.Equal(("lit" + Generate.matrix[(int)o.transform.position.x / 10, (int)o.transform.position.y / 10], 0f),
            (o.GetComponent<SpriteRenderer>().sprite.name, o.transform.turn)));
        Assert.True(Level().endGAme.activeSelf);
        Assert.False(Level().startGame.activeSelf);

        // A new level whose tile below the valve opens away from it, onward along the path:
        // 1 (up, down) as 3 (left, down), 4 (up, right) as 6 (right, down).
        Engine.Click(-20, 20);
        Solve();
        Generate.matrix[0, 3] = Generate.matrix[0, 3] == 1 ? 3 : 6;
        Engine.Click(0, 40);
        Assert.StartsWith("pipe", At(0, 30).GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Level().endGAme.activeSelf);
        Assert.False(Level().startGame.activeSelf);
    }

    [Fact]
    public void EveryNewLevelIsSolvedByTwoClicksOnEachCorner()
    {
        for (int round = 0; round < 20; round++)
        {
            // Twenty rounds cover many randomly generated levels.
            Solve();
            Engine.Click(0, 40);
            Assert.True(Level().startGame.activeSelf);
            Assert.False(Level().endGAme.activeSelf);
            // The menu and its play button: the level again at the same size.
            Engine.Click(-20, 40);
            Engine.Click(0, 0);
        }
    }

    [Fact]
    public void PlayAfterALossClearsTheCheckAndLoadsANewLevelOfTheSameSize()
    {
        Generate.matrix[4, 0] = 6;
        Engine.Click(0, 40);
        Generate lost = Level();
        // (-20, 20) is endGAme, the button whose sprite is named play.
        Engine.Click(-20, 20);
        Assert.False(Generate.flag);
        Assert.NotSame(lost, Level());
        Assert.Equal(5, Generate.worldSize);
        Assert.Equal(24, Tiles());
    }

    [Fact]
    public void Play2AfterAWinLoadsALevelTwoCellsWider()
    {
        Solve();
        Engine.Click(0, 40);
        // (-20, 0) is startGame; a size of 7 gives 49 cells minus the valve's cell, 48, with the
        // valve at the top of column 0, (0, 60).
        Engine.Click(-20, 0);
        Assert.Equal(7, Generate.worldSize);
        Assert.Equal(48, Tiles());
        Assert.NotNull(At(0, 60).GetComponent<Ventel>());
    }

    [Fact]
    public void HelpOpensTheWordFileBesideTheProgram()
    {
        Engine.Click(-20, 40);
        // In the menu, play3 stands at (0, 20).
        string log = Logged(() => Engine.Click(0, 20));
        string path = Application.dataPath + "/A.docx";
        Assert.Contains("OpenURL " + path, log);
        using ZipArchive docx = ZipFile.OpenRead(path);
        Assert.Contains("the valve at the top left", new StreamReader(docx.GetEntry("word/document.xml").Open()).ReadToEnd());
    }

    [Fact]
    public void ToMenuLoadsTheMenuAndKeepsTheSize()
    {
        Generate.worldSize = 9;
        Engine.Click(-20, 40);
        Assert.Contains(Engine.objects, o => o.GetComponent<play3>() != null);
        Assert.Equal(9, Generate.worldSize);
    }

    [Fact]
    public void ArrowKeysMoveTheViewAndAClickLandsThroughIt()
    {
        int code = Generate.matrix[1, 1];
        (KeyCode key, float x, float y)[] moves = { (KeyCode.RightArrow, 5, 0), (KeyCode.UpArrow, 5, 5), (KeyCode.LeftArrow, 0, 5), (KeyCode.DownArrow, 0, 0), (KeyCode.RightArrow, 5, 0) };
        foreach ((KeyCode key, float x, float y) in moves)
        {
            Engine.Key(key);
            Vector3 camera = Camera.main.transform.position;
            Assert.Equal((x, y, -1f), (camera.x, camera.y, camera.z));
        }
        // With the camera at (5, 0), the click lands at world (10, 10), which is cell 1, 1.
        Engine.Click(5, 10);
        Assert.Equal(turned[code], Generate.matrix[1, 1]);
    }

    [Fact]
    public void LabelsCountTheClicksAndTheSecondsSinceTheLevelBegan()
    {
        Block.colClick = 0;
        Engine.Click(10, 10);
        // The sleep makes the elapsed time at least 0.2 s; each Frame clears the labels, and OnGUI
        // fills them again.
        Thread.Sleep(200);
        Engine.Frame();
        Assert.Equal("1", Engine.labels[0]);
        Assert.InRange(float.Parse(Engine.labels[1]), 0.2f, 60f);
    }

    [Fact]
    public void ManagerScriptShowsItsObjectWhenTheMenuStarts()
    {
        // The menu loads once the click's frame ends, and its Start methods run as it loads.
        Engine.Click(-20, 40);
        ManagerScript manager = Engine.objects.Select(o => o.GetComponent<ManagerScript>()).Single(m => m != null);
        Assert.True(manager.gameObject1.activeSelf);
    }
}

// Plays the game through example/'s scenes and typed commands, as `dotnet run --project example` does, and reads
// what the scripts set. The engine's state is static: the tests are one class, so they run one at a time.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test plays a fresh game through Game.Command; Board stores the scene's BackTile and
/// FrontTile in back and front, which the cell helpers below read.
/// </summary>
public class GameTests
{
    BackTile back;
    FrontTile front;

    public GameTests()//a new program: the statics as it starts with them
    {
        // These statics outlive scenes, since LoadScene only clears components; zeroing them and
        // calling Start, which clears quit and loads StartPage, gives each test the state of a new
        // program.
        StartGame.difficult = 0;
        DragByGrid.mouseDragFrame = 0;
        Game.Start();
    }

    /// <summary>
    /// ToArray runs every command in order before Last takes the final screen.
    /// </summary>
    static string Play(params string[] lines) => lines.Select(Game.Command).ToArray().Last();

    //opens the board; with a first click in its middle, a new game until the board is as wanted (mines fall at random)
    void Board(string button, bool firstClick = false, Func<bool> wanted = null)
    {
        // From StartPage or DifficultPage, the named button loads a board scene.
        Play("click " + button);
        back = Object.FindObjectsOfType<BackTile>()[0];
        front = back.frontField;
        // The middle cell: "left 4 4" on side 8, "left 8 8" on side 16.
        string click = $"left {back.sideLength / 2} {back.sideLength / 2}";
        // The first click lays the mines; while wanted says no, Reset and the same click try a new
        // layout, and with no wanted the first game is kept. Without firstClick the board stays
        // before its first click.
        if (firstClick)
            for (Play(click); wanted != null && !wanted(); Play("click Reset", click)) { }
    }

    (int x, int y)[] Cells => Enumerable.Range(0, back.sideLength * back.sideLength).Select(i => (i / back.sideLength, i % back.sideLength)).ToArray();
    /// <summary>
    /// Null means the cell has lost its front tile, which the tests take as opened.
    /// </summary>
    string Front((int x, int y) c) => back.frontMap.GetTile(new Vector3Int(c.x, c.y, 0))?.name;
    string Back((int x, int y) c) => back.GetComponent<Tilemap>().GetTile(new Vector3Int(c.x, c.y, 0))?.name;
    /// <summary>
    /// Flat index x·side + y, the same order as Cells and Game.Board's loop.
    /// </summary>
    bool Mine((int x, int y) c) => back.isMine[c.x * back.sideLength + c.y];
    /// <summary>
    /// A cell is near itself as well as its up to eight neighbours.
    /// </summary>
    static bool Near((int x, int y) a, (int x, int y) b) => Math.Abs(a.x - b.x) <= 1 && Math.Abs(a.y - b.y) <= 1;
    (int x, int y)[] CoveredNumbers => Cells.Where(c => Front(c) == "#" && char.IsDigit(Back(c)[0])).ToArray();
    //numbers that no empty cell touches: opening every other safe cell leaves such a one covered
    (int x, int y)[] LastSafe => CoveredNumbers.Where(n => !Cells.Any(c => Near(c, n) && Back(c) == ".")).ToArray();
    //a covered number and a covered empty cell beside it
    ((int x, int y) number, (int x, int y) empty)[] BesideEmpty => (from n in CoveredNumbers from e in Cells where Near(n, e) && Front(e) == "#" && Back(e) == "." select (n, e)).ToArray();
    /// <summary>
    /// First throws if no active Text has that name.
    /// </summary>
    static string Text(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    static string[] Buttons => Object.FindObjectsOfType<Button>().Select(b => b.name).ToArray();
    static bool Playing(GameObject sound) => sound.GetComponent<AudioSource>().isPlaying;
    /// <summary>
    /// For example, Click("right", (3, 3)) plays "right 3 3".
    /// </summary>
    static string Click(string command, (int x, int y) c) => Play($"{command} {c.x} {c.y}");

    void OpenSafe((int x, int y)? keep = null)
    {
        // Where is lazy, so a cell opened by an earlier click's cascade is skipped when reached;
        // keep stays covered.
        foreach (var c in Cells.Where(c => !Mine(c) && Front(c) != null && c != keep))
            Click("left", c);
    }

    void Egg()//open every safe cell but one, then a mine
    {
        // LastSafe[0] touches no empty cell, so no cascade opens it while the rest are opened.
        OpenSafe(LastSafe[0]);
        // Then a mine is opened with exactly one safe cell left.
        Click("left", Cells.First(Mine));
    }

    void AssertStopped((int x, int y) cell)//neither the timer nor a mark changes the screen any more
    {
        Assert.True(front.isGameOver);
        // "wait 0" runs no frames but the screen's own, taking a snapshot.
        string screen = Play("wait 0");
        // Two seconds and a right click later the screen must be the same: the timer, the mine
        // count and the cell are unchanged.
        Assert.Equal(screen, Play("wait 2", $"right {cell.x} {cell.y}"));
    }

    [Fact]
    public void StartOpensEasyWhenNoDifficultyWasChosen()
    {
        Board("Start");
        // Easy is 8 by 8 with 10 mines.
        Assert.Equal(("EasyScene", 8, 10), (SceneManager.GetActiveScene().name, back.sideLength, back.bombCount));
        Assert.All(Cells, c => Assert.Equal("#", Front(c)));
    }

    [Theory]
    [InlineData("Easy", "EasyScene", 8, 10)]
    [InlineData("Normal", "NormalScene", 16, 40)]
    [InlineData("Hard", "HardScene", 21, 99)]
    public void DifficultyOpensItsBoardAndStaysForStart(string button, string scene, int side, int mines)
    {
        Play("click Difficulty");
        Assert.Equal("DifficultPage", SceneManager.GetActiveScene().name);
        Play("click " + button);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        // The chosen difficulty survives the trip back, so Start opens the same board.
        Play("click Back");
        Board("Start");
        Assert.Equal((scene, side, mines), (SceneManager.GetActiveScene().name, back.sideLength, back.bombCount));
    }

    void AssertFirstClicksAreSafe((int x, int y) click)//mines fall at random: thirty games catch one on a safe cell
    {
        Board("Start");
        for (int game = 0; game < 30; game++)
        {
            // Reset before each game makes the click a first click, with the timer frozen until
            // then.
            Play("click Reset");
            Assert.True(TimerControl.freezingTime);
            Click("left", click);
            Assert.Equal(10, Cells.Count(Mine));
            // No mine lies in the 3×3 block around the click; at corner (0,7), only four cells of
            // that block are on the board.
            Assert.DoesNotContain(Cells, c => Mine(c) && Near(c, click));
        }
    }

    [Fact]
    public void FirstClickLaysTheMinesAwayFromItAndStartsTheTimer()
    {
        AssertFirstClicksAreSafe((3, 3));
        Assert.False(TimerControl.freezingTime);
    }

    [Fact]
    public void FirstClickAtACornerKeepsItsNeighboursSafe()
    {
        AssertFirstClicksAreSafe((0, 7));
    }

    [Fact]
    public void EveryOtherCellShowsTheCountOfItsNeighbouringMines()
    {
        // A single game, whatever its layout.
        Board("Start", true);
        foreach (var cell in Cells)
        {
            int count = Cells.Count(c => Mine(c) && Near(c, cell));
            // Expected: "*" on a mine, "." with no mine near, otherwise the count.
            Assert.Equal(Mine(cell) ? "*" : count == 0 ? "." : count.ToString(), Back(cell));
        }
    }

    [Fact]
    public void LeftClickOpensACellAndAnEmptyOneItsNeighbours()
    {
        // Retries until a covered number remains for the later click.
        Board("Start", true, () => CoveredNumbers.Any());
        Assert.True(Playing(front.open));
        // The middle (4,4) lies away from all mines, so it is empty and opens its whole 3×3 block.
        Assert.All(Cells.Where(c => Near(c, (4, 4))), c => Assert.Null(Front(c)));
        int covered = Cells.Count(c => Front(c) == "#");
        Click("left", CoveredNumbers[0]);
        // A number opens only itself.
        Assert.Equal(covered - 1, Cells.Count(c => Front(c) == "#"));
    }

    [Fact]
    public void AFlaggedCellDoesNotOpenButAQuestionMarkDoes()
    {
        // Needs a covered number with a covered empty neighbour.
        Board("Start", true, () => BesideEmpty.Any());
        var (cell, empty) = BesideEmpty[0];
        Click("right", cell);
        Click("left", cell);
        Assert.Equal("F", Front(cell));
        Click("left", empty);//nor when an empty neighbour opens its neighbours
        // The flag still counts: one flag shows "1".
        Assert.Equal(("F", "1"), (Front(cell), Text("MineCount")));
        // A second right click makes it "?", which a left click opens.
        Click("right", cell);
        Click("left", cell);
        Assert.Null(Front(cell));
    }

    [Fact]
    public void AClickOffTheBoardDoesNothing()
    {
        Board("Start");
        // x = −1, x = 8 and y = 8 lie outside the 0–7 board, so nothing is laid, opened or
        // flagged.
        Play("left -1 3", "left 8 0", "right 3 8");
        Assert.True(back.isFirstClick);
        Assert.All(Cells, c => Assert.Equal("#", Front(c)));
        Assert.Equal("0", Text("MineCount"));
    }

    [Fact]
    public void RightClickTurnsACellToFlagQuestionMarkAndCoveredAndCountsFlags()
    {
        Board("Start");
        // Right clicks cycle # → F → ? → #, and MineCount counts only F.
        Play("right 0 0");
        Assert.Equal(("F", "1"), (Front((0, 0)), Text("MineCount")));
        Play("right 0 0");
        Assert.Equal(("?", "0"), (Front((0, 0)), Text("MineCount")));
        Play("right 0 0");
        Assert.Equal(("#", "0"), (Front((0, 0)), Text("MineCount")));
        // A right click on an opened cell adds nothing.
        Play("left 4 4", "right 4 4");
        Assert.Equal((null, "0"), (Front((4, 4)), Text("MineCount")));
    }

    [Fact]
    public void OpeningTheLastSafeCellWinsAndFlagsEveryMine()
    {
        Board("Start", true);
        // With no keep, every safe cell is opened, which wins.
        OpenSafe();
        Assert.True(Playing(front.win));
        // Every mine ends flagged and every other cell open, so the count reads 10.
        Assert.All(Cells, c => Assert.Equal(Mine(c) ? "F" : null, Front(c)));
        Assert.Equal("10", Text("MineCount"));
        AssertStopped(Cells.First(Mine));
    }

    [Fact]
    public void OpeningAMineLosesAndUncoversAllButTheFlagsOnMines()
    {
        Board("Start", true, () => CoveredNumbers.Any());
        var mines = Cells.Where(Mine).ToArray();
        // One right flag on a mine and one wrong flag on a number, then another mine is opened.
        Click("right", mines[0]);
        Click("right", CoveredNumbers[0]);
        Click("left", mines[1]);
        Assert.True(Playing(front.boooom));
        // After the loss only the flag on a mine remains; the wrong flag and every cover are gone,
        // and the count falls from 2 to 1.
        Assert.All(Cells, c => Assert.Equal(c == mines[0] ? "F" : null, Front(c)));
        Assert.Equal("1", Text("MineCount"));
        // Ten mines leave a third mine to right-click.
        AssertStopped(mines[2]);
    }

    [Fact]
    public void OpeningAMineWithOneSafeCellLeftGivesTheLuckyEgg()
    {
        Board("Start", true, () => LastSafe.Any());
        Egg();
        Assert.True(Playing(front.luckyMusic));
        Assert.False(Playing(front.backgroundMusicList));
        // The board is no longer active in the hierarchy, so FindObjectsOfType finds no BackTile.
        Assert.Empty(Object.FindObjectsOfType<BackTile>());
        Assert.Equal("0", Text("Timer"));
        // The Egg button now shows, listed in creation order after Reset and Back.
        Assert.Equal(new[] { "Reset", "Back", "Egg" }, Buttons);
        // Clicking it hides the button, fades the front map to alpha 0.72, and covers a new board
        // before its first click.
        Play("click Egg");
        Assert.Equal(new[] { "Reset", "Back" }, Buttons);
        Assert.Equal(0.72f, back.frontMap.color.a);
        Assert.True(back.isFirstClick);
        Assert.All(Cells, c => Assert.Equal("#", Front(c)));
    }

    [Fact]
    public void TheLuckyEggComesOnceUntilReset()
    {
        Play("click Difficulty");
        // Normal is 16 by 16, so its middle click is "left 8 8".
        Board("Normal", true, () => LastSafe.Any());
        Egg();
        // After the egg, a first click starts a new game; a second egg situation then is a plain
        // loss with no Egg button.
        Play("click Egg", "left 8 8");
        Egg();
        Assert.True(front.isGameOver);
        Assert.DoesNotContain("Egg", Buttons);
        // Reset makes the egg available again.
        Play("click Reset", "left 8 8");
        Egg();
        Assert.Contains("Egg", Buttons);
    }

    [Fact]
    public void ResetCoversTheBoardZeroesCounterAndTimerAndLaysNewMinesOnTheNextClick()
    {
        Board("Start", true);
        // A flag and two running seconds, both cleared by Reset.
        Play("right 0 0", "wait 2", "click Reset");
        Assert.All(Cells, c => Assert.Equal("#", Front(c)));
        Assert.Equal(("0", "0"), (Text("MineCount"), Text("Timer")));
        Assert.True(back.isFirstClick);
        // The first click after Reset lays ten new mines away from (3,3), which opens.
        Play("left 3 3");
        Assert.Null(Front((3, 3)));
        Assert.Equal(10, Cells.Count(Mine));
    }

    [Fact]
    public void TimerCountsWholeSecondsFromTheFirstClickUntilTheEnd()
    {
        Board("Start");
        // Before the first click, the timer stays at 0.
        Play("wait 2");
        Assert.Equal("0", Text("Timer"));
        // "wait 3" is 150 frames, three whole seconds.
        Play("left 3 3", "wait 3");
        Assert.Equal("3", Text("Timer"));
        Click("left", Cells.First(Mine));
        AssertStopped(Cells.First(Mine));
    }

    [Fact]
    public void DraggingMovesTheCameraAndALongPressOpensNoCell()
    {
        Board("Start");
        Play("drag 19 0.2 -0.2");//pressed on the covered board, released over cell 7,1
        Assert.True(back.isFirstClick);
        Play("drag 18 0 0");//a shorter press is a click
        // A first click may open (7,1) by cascade; this retries until it stays covered, so that
        // the next drag's release over it can be checked.
        while (Front((7, 1)) != "#")
            Play("click Reset", "drag 18 0 0");
        Assert.False(back.isFirstClick);
        Play("drag 19 0.2 -0.2");//pressed on the opened middle cell: the background takes it
        Assert.Equal("#", Front((7, 1)));
        Vector3 camera = Camera.main.transform.position;
        // The camera moves against the pointer from (4,4): 2·19·0.2·0.211 = 1.6036, so x ≈ 2.396
        // and y ≈ 5.604.
        Assert.Equal(4 - 2 * 19 * 0.2f * 0.211f, camera.x, 0.001f);
        Assert.Equal(4 + 2 * 19 * 0.2f * 0.211f, camera.y, 0.001f);
    }

    [Fact]
    public void BackReturnsToTheStartPage()
    {
        Board("Start");
        Play("click Back");
        Assert.Equal("StartPage", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        // Quit raises Application.quitting, so Command answers "quit" without a screen.
        Assert.Equal("quit", Play("click Quit"));
        Assert.True(Game.quit);
    }
}

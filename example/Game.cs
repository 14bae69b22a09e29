// The start: does the Unity player's part and no more. It builds each scene's objects in code (scenes are not
// files here), turns typed commands into frames of mouse input and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Game wires Player to the scene builder; each Command turns one typed line into Player frames,
/// and Screen then runs one more frame and prints the active scene's board, texts, buttons and
/// camera.
/// </summary>
public static class Game
{
    /// <summary>
    /// Set by the Application.quitting handler; Program stops reading lines once it is true, and
    /// Start clears it so a new run begins unquit.
    /// </summary>
    public static bool quit;
    static readonly Vector3 buttonPlace = new Vector3(-1000, -1000, 0);//the buttons lie on the screen away from the board

    /// <summary>
    /// A static constructor runs before the first use of Game, so Player.buildScene is set before
    /// Start's LoadScene calls it.
    /// </summary>
    static Game()
    {
        Player.buildScene = Build;
        Application.quitting += () => quit = true;
    }

    public static string Start()
    {
        quit = false;
        Player.LoadScene("StartPage");
        return Screen();
    }

    public static string Command(string line)
    {
        // RemoveEmptyEntries lets several spaces separate words; an empty line gives no words, so
        // word[0] throws and the catch answers "unknown command".
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word[0])
            {
                case "click":
                    // Matches by object name, which the stub's AddComponent copies to the Button;
                    // only buttons on active objects are found, and the first in creation order
                    // wins if names repeat.
                    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == word[1]);
                    if (button == null)
                        return "no button " + word[1] + " is shown";
                    // The click frame releases the left button (0), and onClick runs before the
                    // Updates of that same frame.
                    Player.Frame(buttonPlace, default, false, 0, button);
                    break;
                case "left":
                case "right":
                case "drag":
                    BackTile back = Object.FindObjectsOfType<BackTile>().FirstOrDefault();
                    if (back == null)
                        return "no board is shown";
                    if (word[0] == "drag")
                        Drag(back, int.Parse(word[1]), new Vector2(Number(word[2]), Number(word[3])));
                    else
                        Player.Frame(ScreenPoint(int.Parse(word[1]), int.Parse(word[2])), default, false, word[0] == "left" ? 0 : 1);
                    break;
                case "wait":
                    // Seconds become frames of the fixed Time.deltaTime of 0.02: "wait 2" runs 100
                    // frames, while "wait 0" or a negative time runs none; the pointer stays where
                    // it was.
                    for (int i = (int)Math.Round(Number(word[1]) / Time.deltaTime); i > 0; i--)
                        Player.Frame(Input.mousePosition, default, false);
                    break;
                default:
                    return "unknown command: " + line;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "unknown command: " + line;
        }
        // After Quit no screen frame runs, and the caller sees "quit" instead.
        return quit ? "quit" : Screen();
    }

    /// <summary>
    /// Invariant culture, so "0.2" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Aims at the cell's centre: with the camera at (4,4), cell (3,3) is world (3.5,3.5) and
    /// screen (−0.5,−0.5), which Frame's ScreenToWorldPoint turns back.
    /// </summary>
    static Vector3 ScreenPoint(int x, int y) => Camera.main.WorldToScreenPoint(new Vector3(x + 0.5f, y + 0.5f, 0));

    static void Drag(BackTile back, int frames, Vector2 move)//pressed over the board's middle cell
    {
        Vector3 pointer = ScreenPoint(back.sideLength / 2, back.sideLength / 2);
        // Each held frame passes the pointer and then advances it, so "drag 19 0.2 -0.2" ends 3.8
        // right and 3.8 down in screen units; integer halving picks the start, (4,4) on side 8 and
        // (10,10) on side 21.
        for (int i = 0; i < frames; i++, pointer += move)
            Player.Frame(pointer, move, true);
        // The last frame releases the left button where the pointer ended, with no move.
        Player.Frame(pointer, default, false, 0);
    }

    static string Screen()
    {
        Player.Frame(Input.mousePosition, default, false);//the screen shows the frame drawn after the command
        // The screen's first line is the scene's name.
        StringBuilder screen = new StringBuilder(SceneManager.GetActiveScene().name).AppendLine();
        foreach (BackTile back in Object.FindObjectsOfType<BackTile>())
            for (int y = back.sideLength - 1; y >= 0; y--)
                screen.AppendLine(string.Join(" ", Enumerable.Range(0, back.sideLength).Select(x => Cell(back, new Vector3Int(x, y, 0)))));
        foreach (Text text in Object.FindObjectsOfType<Text>())
            screen.AppendLine(text.name + ": " + text.text);
        screen.AppendLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => b.name)));
        Camera camera = Camera.main;
        // Only board scenes build a camera, so the pages print no camera line.
        if (camera != null)
            screen.AppendLine(FormattableString.Invariant($"camera: {camera.transform.position.x:0.###} {camera.transform.position.y:0.###}"));
        // TrimEnd drops the newline after the last line.
        return screen.ToString().TrimEnd();
    }

    /// <summary>
    /// A covered cell shows its front tile (#, F or ?), an opened one its back tile (a digit, * or
    /// .), and a cell with neither shows a space.
    /// </summary>
    static string Cell(BackTile back, Vector3Int cell) =>
        (back.frontMap.GetTile(cell) ?? back.GetComponent<Tilemap>().GetTile(cell))?.name ?? " ";

    static void Build(string scene)//LosePage: nothing shows what it holds, an empty scene
    {
        // A name matching no branch builds nothing; any name ending in "Scene" other than
        // EasyScene and NormalScene gets the 21-cell board.
        if (scene == "StartPage")
        {
            Button("Start").gameObject.AddComponent<StartGame>();
            Button("Difficulty").gameObject.AddComponent<SetDifficult>();
            Button("Quit").gameObject.AddComponent<QuitGame>();
        }
        else if (scene == "DifficultPage")
        {
            // The listeners need a MakeDifficult instance, so one lives on its own object in the
            // scene.
            MakeDifficult difficult = new GameObject("MakeDifficult").AddComponent<MakeDifficult>();
            Button("Easy").onClick.AddListener(difficult.EasyClick);
            Button("Normal").onClick.AddListener(difficult.NormalClick);
            Button("Hard").onClick.AddListener(difficult.HardClick);
        }
        else if (scene.EndsWith("Scene"))
            Board(scene == "EasyScene" ? 8 : scene == "NormalScene" ? 16 : 21);
    }

    static void Board(int side)
    {
        GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera sits over the board's centre: side 8 puts it at (4,4,−10).
        camera.transform.position = new Vector3(side / 2f, side / 2f, -10);
        GameObject background = new GameObject("Background");
        // In the stub a plain Collider2D covers every point, and Frame takes the last-created
        // collider under a press, so the FrontMap collider made later wins over covered cells, and
        // the background gets presses on opened or off-board cells.
        background.AddComponent<Collider2D>();
        background.AddComponent<DragByGrid>();
        Grid grid = new GameObject("Grid").AddComponent<Grid>();
        BackTile back = Map("BackMap", grid).gameObject.AddComponent<BackTile>();
        Tilemap frontMap = Map("FrontMap", grid);
        frontMap.gameObject.tag = "Front";
        frontMap.gameObject.AddComponent<TilemapCollider2D>();
        FrontTile front = frontMap.gameObject.AddComponent<FrontTile>();
        // waitClick[0..7] are the digits 1 to 8, [8] the mine and [9] the empty cell; makeTile[0]
        // is the covered cell, [1] the flag and [2] the question mark.
        back.waitClick = Tiles("1 2 3 4 5 6 7 8 * .");
        back.frontField = front;
        front.makeTile = Tiles("# F ?");
        front.backField = back;
        front.grid = grid;
        front.open = Sound("open");
        front.mineBoom = Sound("mineBoom");
        front.win = Sound("win");
        front.mark = Sound("mark");
        front.boooom = Sound("boooom");
        front.luckyMusic = Sound("luckyMusic");
        front.backgroundMusicList = Sound("backgroundMusicList");
        // The background music starts as the board is built.
        front.backgroundMusicList.GetComponent<AudioSource>().Play();
        Tilemap backMap = back.GetComponent<Tilemap>();
        for (int i = 0; i < side * side; i++)
        {
            // Cell (i / side, i % side) makes i = x·side + y: with side 8, i = 10 is cell (1,2).
            // Every cell starts covered over an empty back tile.
            Vector3Int cell = new Vector3Int(i / side, i % side, 0);
            backMap.SetTile(cell, back.waitClick[9]);
            frontMap.SetTile(cell, front.makeTile[0]);
        }
        front.timerControl = Text<TimerControl>("Timer");
        front.timerControl.frontTile = front;
        Text<MineCountControl>("MineCount").frontTile = front;
        Button("Reset").gameObject.AddComponent<ResetGame>().frontTile = front;
        Button("Back").gameObject.AddComponent<BackToStartPage>();
        front.luckyEgg = Button("Egg").gameObject.AddComponent<LuckyEgg>();
        front.luckyEgg.frontTile = front;
        front.luckyEgg.backTile = back;
        front.luckyEgg.frontMap = frontMap;
        front.luckyEgg.grid = grid;
    }

    /// <summary>
    /// The object and its Button share the name that "click" looks for.
    /// </summary>
    static Button Button(string name) => new GameObject(name).AddComponent<Button>();

    static Tilemap Map(string name, Grid grid)
    {
        Tilemap map = new GameObject(name).AddComponent<Tilemap>();
        map.transform.parent = grid.transform;
        return map;
    }

    /// <summary>
    /// Each name becomes a Tile of that name, which is what Screen prints.
    /// </summary>
    static Tile[] Tiles(string names) => names.Split(' ').Select(n => new Tile { name = n }).ToArray();

    static GameObject Sound(string name)
    {
        GameObject sound = new GameObject(name);
        sound.AddComponent<AudioSource>();
        return sound;
    }

    /// <summary>
    /// The object holds a Text, printed by Screen as "name: text", and the script T, which is
    /// returned for wiring.
    /// </summary>
    static T Text<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject text = new GameObject(name);
        text.AddComponent<Text>();
        return text.AddComponent<T>();
    }
}

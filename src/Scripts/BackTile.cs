/*
 * Builds the hidden layer of a minesweeper board: Awake picks board size and mine count from the
 * active scene name, and mines are laid only on the first left click, through IsLegalClick, so the
 * clicked cell and its neighbors stay mine-free. MineGenerate places the mines and counts their
 * neighbors in tileCount, then WarnNumberGenerate paints number tiles onto backMap. Cells live in
 * flat arrays indexed x * sideLength + y, with x and y as tilemap cell coordinates. FrontTile
 * reads GetTileTypeByPos and path, and calls init between rounds so the next first click lays a
 * fresh field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;
//掃雷版ㄉ


public class BackTile : MonoBehaviour
{
    
    public enum TileType {//地圖上一格格的類型
        Mine,//雷
        Number,//圖示數字
        Empty,//都沒東西
    }
    public int sideLength;//盤子邊長
    /// <summary>
    /// Per-cell count of adjacent mines, filled by MineGenerate; a mine cell's own count may also
    /// grow from nearby mines, but it is never read because isMine is checked first.
    /// </summary>
    private int[] tileCount;//紀錄這裡是不是雷且有幾個
    public bool[] isMine;
    /// <summary>
    /// Only columns 0 and 1 are read: each of the 8 rows holds the (dx, dy) offset to one of the
    /// eight neighbors.
    /// </summary>
    public int[,] path;//可以走的8方向
    /// <summary>
    /// Flat indices where no mine may be placed; filled on the first click and emptied by Awake and
    /// init.
    /// </summary>
    private List<int> unlegalTile;//不能生雷的範圍
    public bool isFirstClick = true;
    public int bombCount;
    Tilemap backMap;
    
    

    /// <summary>
    /// Entries 0 to 7 are the sprites for counts 1 to 8, entry 8 is the mine sprite and entry 9 is
    /// the blank sprite that init lays down.
    /// </summary>
    public Tile[] waitClick;
    public Tilemap frontMap;
    public FrontTile frontField;
    private void Awake()//初始化方塊設定
    {
        // A scene with any other name keeps the inspector values of sideLength and bombCount.
        string currentScene = SceneManager.GetActiveScene().name;
        if (currentScene == "NormalScene"){
            sideLength = 16;
            bombCount = 40;
        }
        else if (currentScene == "EasyScene"){
            sideLength = 8;
            bombCount = 10;
        }
        else if (currentScene == "HardScene"){
            sideLength = 21;
            bombCount = 99;
        }
        isFirstClick = true;
        unlegalTile = new List<int>();
        backMap = GetComponent<Tilemap>();
        frontMap = frontField.GetComponent<Tilemap>();
        tileCount = new int[sideLength * sideLength];
        isMine = new bool[sideLength* sideLength];//是不是雷
        for(int i=0;i<sideLength * sideLength;i++)
        {

            isMine[i] = false;
            tileCount[i] = 0;
        }
        path = new int[8, 8] ;//可以走的方向
        path[0, 0] = 0;
        path[0, 1] = 1;
        path[1, 0] = 0;
        path[1, 1] = -1;
        path[2, 0] = 1;
        path[2, 1] = 0;
        path[3, 0] = 1;
        path[3, 1] = -1;
        path[4, 0] = 1;
        path[4, 1] = 1;
        path[5, 0] = -1;
        path[5, 1] = 0;
        path[6, 0] = -1;
        path[6, 1] = -1;
        path[7, 0] = -1;
        path[7, 1] = 1;
    }

    public void init()//重新開一局用的
    {
        isFirstClick = true;
        unlegalTile = new List<int>();
        for (int i = 0; i < sideLength * sideLength; i++)
        {
            isMine[i] = false;
            tileCount[i] = 0;
            // Index i maps back to cell (i / sideLength, i % sideLength); for example, on the 8x8
            // board i = 19 is cell (2, 3).
            backMap.SetTile(new Vector3Int(i / sideLength, i % sideLength, 0), waitClick[9]);
        }
    }
    public void IsLegalClick(Vector3Int vp)
    {//是不是第一次點
        if (isFirstClick)//是第一次點
        {
            // Starts the timer, which GameReset and TimerControl.Awake leave frozen.
            TimerControl.freezingTime = false;

            for (int i = 0; i < 8; i++)//第一次點到的周遭8個方格不能生雷
            {
                int x = vp.x + path[i, 0], y = vp.y + path[i, 1];

                // Neighbors off the board are skipped, so a corner click forbids only 4 cells:
                // itself plus 3 neighbors.
                if(x>=0 && y >= 0 && x<sideLength && y < sideLength)//這個不能生成是周遭的8個方格，超過邊界就不會是其中之一了
                {
                    unlegalTile.Add(x * sideLength + y);

                }
               
            }
            unlegalTile.Add(vp.x * sideLength + vp.y);

            // At least bombCount cells must stay outside unlegalTile, or the generation loop
            // cannot finish; on 8x8 with 10 mines at most 9 cells are excluded, which leaves 55.
            MineGenerate();
            isFirstClick = false;
        }
    }
    public void MineGenerate()//降雷阿 :)
    {

        for (int i = 0; i < bombCount;)//生bombCount個雷
        {
            // The int overload of Random.Range excludes its upper bound, so the draw lies in [0,
            // sideLength²). A rejected draw (a forbidden cell or an existing mine) does not
            // advance i, so the loop ends with exactly bombCount distinct mines.
            int mn = Random.Range(0, sideLength * sideLength);
            bool isLegal = true;
            for (int j = 0; j < unlegalTile.Count; j++)
            {
                if (mn == unlegalTile[j])
                {
                    isLegal = false;
                }
            }
            if (!isMine[mn] & isLegal)
            {
                
                i++;
                isMine[mn] = true;
                // The mine sprite goes on at once; WarnNumberGenerate skips mine cells, so it
                // stays.
                backMap.SetTile(new Vector3Int(mn / sideLength, mn % sideLength, 0), waitClick[8]);
                int x = mn / sideLength, y = mn % sideLength;
                for (int j = 0; j < 8; j++)//周圍8個要把提示數字＋1
                {
                    int px = x + path[j, 0], py = y + path[j, 1];
                    if (px >= 0 && py >= 0 && px < sideLength && py < sideLength)
                    {
                        // For example, a mine at (0, 0) adds 1 only to (0, 1), (1, 0) and (1, 1).
                        tileCount[px * sideLength + py]++;
                    }
                }
            }

        }
        WarnNumberGenerate();
    }
    private void WarnNumberGenerate()//根據每個雷周圍的格子要＋1，把沒生雷的格子變成貼紙
    {
        for (int i = 0; i < sideLength * sideLength; i++)
        {
            // Cells with a count of 0 are not painted here.
            if (!isMine[i] && tileCount[i] > 0)
                backMap.SetTile(new Vector3Int(i / sideLength, i % sideLength, 0), waitClick[tileCount[i] - 1]);
        }
    }
    /// <summary>
    /// A mine takes priority over any count; otherwise a count of zero means Empty, which FrontTile
    /// flood-fills. vp must lie on the board, or the array index is out of range.
    /// </summary>
    public TileType GetTileTypeByPos(Vector3Int vp){//知道這個格子有沒有雷/數字
        if (isMine[vp.x * sideLength + vp.y])
            return TileType.Mine;
        if (tileCount[vp.x * sideLength + vp.y] == 0)
            return TileType.Empty;
        return TileType.Number;
    }
    /// <summary>
    /// Pans the main camera against the mouse motion, scaled by DragByGrid's shared sensitivity and
    /// by the time scale, and counts the frame so FrontTile can tell a drag from a click.
    /// </summary>
    private void OnMouseDrag()
    {
        float sensitivityAmt = DragByGrid.sensitivityAmt;
        Vector3 pos = Camera.main.transform.position - Camera.main.transform.right * Input.GetAxisRaw("Mouse X") * sensitivityAmt 
        * Time.timeScale - Camera.main.transform.up * Input.GetAxisRaw("Mouse Y") * sensitivityAmt * Time.timeScale;
        Camera.main.transform.position = pos;
        DragByGrid.mouseDragFrame++;
    }
}

/*
 * Handles input and reveal on the cover tilemap that lies over BackTile's board. Update treats a
 * left release as an open unless it ended a drag of more than 18 frames or is the swallowed
 * release of the reset button. It passes the cell to BackTile.IsLegalClick so mines exist before
 * OpenTile reveals anything, and OpenTile then flood-fills outward from empty cells. A right
 * release cycles a cell through cover, flag and a third mark and keeps flagMarkTileCount in step.
 * OpenTile settles a win, a loss or the LuckyEgg branch, GameOver repaints the cover, and
 * GameReset rebuilds both layers for a new round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class FrontTile : MonoBehaviour
{
    public Grid grid;
    public static bool isFindEgg = false;
    /// <summary>
    /// Visited marks for Boom's recursive spread; cleared by Start and init.
    /// </summary>
    bool[] boomPool;
    public BackTile backField;//背面地圖
    Tilemap frontMap;//前面的地圖
    /// <summary>
    /// Right-click count per cell, where only the value mod 3 matters: 0 is covered, 1 is flagged
    /// and 2 is the third mark, matching the first three makeTile entries.
    /// </summary>
    public int[] rightCount;//紀錄前面的地圖貼紙數量
    public Tile[] makeTile;//前面用來打勾勾、屑屑、紅旗等貼紙
    /// <summary>
    /// Shown by MineCountControl; during play it counts placed flags, and after GameOver it counts
    /// the mines shown as flagged.
    /// </summary>
    public int flagMarkTileCount;
    /// <summary>
    /// ResetGame sets this so the next Update swallows the mouse release from that button press;
    /// Awake clears it in each new scene.
    /// </summary>
    public static bool iAmFirst = false;//檢驗這次是不是玩家按過
    private bool[] isOpened;//搞前面地圖的貼紙
    private int openTileCount;//多少方格被開
    private bool isWin;//贏沒
    public bool isGameOver;//玩沒
    public TimerControl timerControl;
    private string sceneName;
    private AudioSource openTileMusic;
    private AudioSource openMineTile;
    private AudioSource winMusic;
    private AudioSource markTileMusic;
    private AudioSource boooomMusic;
    public GameObject luckyMusic;
    public GameObject backgroundMusicList;
    public GameObject open;
    public GameObject mineBoom;
    public GameObject win;
    public GameObject mark;
    public GameObject boooom;
    public LuckyEgg luckyEgg;
    /// <summary>
    /// Set when the lucky-egg branch runs; GameReset reads it to pick the translucent cover color
    /// and then clears it.
    /// </summary>
    public static bool setColor = false;
    /// <summary>
    /// Clears per-cell state only and repaints nothing, which is why GameReset repaints the tiles
    /// itself before calling this.
    /// </summary>
    private void init()//遊戲重置
    {
        isWin = true;
        setColor = false;
        isGameOver = false;
        flagMarkTileCount = 0;
        openTileCount = 0;
        for (int i = 0; i < backField.sideLength * backField.sideLength; i++)
        {
            rightCount[i] = 0;
            isOpened[i] = false;
            boomPool[i] = false;
        }
    }
    private void Awake()//初始化
    {
        isFindEgg = false;
        iAmFirst = false;
        openTileMusic = open.GetComponent<AudioSource>();
        openMineTile = mineBoom.GetComponent<AudioSource>();
        winMusic = win.GetComponent<AudioSource>();
        markTileMusic = mark.GetComponent<AudioSource>();
        sceneName = SceneManager.GetActiveScene().name;
        boomPool = new bool[backField.sideLength*backField.sideLength];
        isWin = true;
        isGameOver = false;
        flagMarkTileCount = 0;
        openTileCount = 0;
        boooomMusic = boooom.GetComponent<AudioSource>();
        frontMap = GetComponent<Tilemap>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // These arrays are sized in Start, after every Awake, so BackTile.Awake has already set
        // sideLength from the scene.
        isOpened = new bool[backField.sideLength * backField.sideLength];
        rightCount = new int[backField.sideLength * backField.sideLength];
        for (int i = 0; i < backField.sideLength * backField.sideLength; i++)
        {
            rightCount[i] = 0;
            isOpened[i] = false;
            boomPool[i] = false;
        }

    }
    void OnMouseDrag()
    {
        float sensitivityAmt = DragByGrid.sensitivityAmt;
        Vector3 pos = Camera.main.transform.position - Camera.main.transform.right * Input.GetAxisRaw("Mouse X") * sensitivityAmt * Time.timeScale - Camera.main.transform.up * Input.GetAxisRaw("Mouse Y") * sensitivityAmt * Time.timeScale;
        Camera.main.transform.position = pos;
        DragByGrid.mouseDragFrame++;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (isGameOver)//玩完了就不要玩了
            return;
        if (Input.GetMouseButtonUp(0))//左鍵
        {
            // A release after more than 18 drag frames counts as a camera pan, not a click; the
            // counter is reset here and again after a real click.
            if (DragByGrid.mouseDragFrame > 18)//剛剛只是在調整視角，什麼都不能玩
            {
                DragByGrid.mouseDragFrame = 0;
                return;
            }
            else if(iAmFirst){//是不是第一次點
                iAmFirst = false;
                return;
            }
            DragByGrid.mouseDragFrame = 0;
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);//滑鼠wrold位置
            // Front-map cell coordinates are used directly as BackTile indices, so both tilemaps
            // must share one grid layout.
            Vector3Int vp = frontMap.WorldToCell(worldPoint);//換成格子座標

            Collider2D[] targets = Physics2D.OverlapPointAll(worldPoint);

            if (vp.x < 0 || vp.x >= backField.sideLength || vp.y < 0 || vp.y >= backField.sideLength)//點到外法
                return;

            for (int i = 0; i < targets.Length; i++)
            {
                // Mines are placed only if the point lies over a collider tagged Front; after the
                // first call of a round, IsLegalClick does nothing.
                if (targets[i].tag == "Front")
                {
                    backField.IsLegalClick(vp);//把這個格子傳進back的範圍裡
                }
                
            }
            // Left clicks ignore flagged cells (mod 3 == 1) and cells already opened, but a cell
            // with the third mark can still be opened.
            if (rightCount[vp.x * backField.sideLength + vp.y] % 3 != 1 && !isOpened[vp.x * backField.sideLength + vp.y])//這個格子上是空的/沒有標記過
            {
                //判定積木種類
                if (backField.GetTileTypeByPos(vp) !=  BackTile.TileType.Mine){
                    openTileMusic.Play();
                }else{
                    openMineTile.Play();
                }
                OpenTile(vp);//開啟方格
            }

        }
        else if (Input.GetMouseButtonUp(1))//右鍵
        {
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int vp = frontMap.WorldToCell(worldPoint);
            Collider2D[] targets = Physics2D.OverlapPointAll(worldPoint);
            if (vp.x < 0 || vp.x >= backField.sideLength || vp.y < 0 || vp.y >= backField.sideLength)
                return;
            markTileMusic.Play();
            int index = vp.x * backField.sideLength + vp.y;
            if (!isOpened[index])
            {
                // The cycle goes 0 to 1 (adds a flag), 1 to 2 (removes it) and 2 to 0 (no change),
                // so three right clicks on one cell leave flagMarkTileCount where it started.
                if (rightCount[index] % 3 == 0)
                {
                    flagMarkTileCount += 1;
                }
                else if(rightCount[index] % 3 == 1){
                    flagMarkTileCount -= 1;
                }
                frontMap.SetTile(vp, makeTile[++rightCount[index] % 3]);
            }

        }
    }
    private void OpenTile(Vector3Int vp)//當前前方方格 OPEN
    {

        // Every opened cell counts, mine or not; if the count reaches the number of cells minus
        // the number of mines (64 - 10 = 54 on the easy board) on a non-mine cell, the player
        // wins.
        openTileCount++;

        frontMap.SetTile(vp, null);
        isOpened[vp.x * backField.sideLength + vp.y] = true;
        if (openTileCount == backField.sideLength* backField.sideLength - backField.bombCount && backField.GetTileTypeByPos(vp) != BackTile.TileType.Mine)//贏了zZZzZ
        {
            isWin = true;
            winMusic.Play();
            GameOver();
            return;
        }

        if (backField.GetTileTypeByPos(vp) == BackTile.TileType.Number)//是數字
        {
            return;
        }
        else if (backField.GetTileTypeByPos(vp)==BackTile.TileType.Mine)//是雷
        {
            // If the count reaches cells minus mines on a mine, exactly one safe cell was still
            // covered (on the easy board, 53 safe cells opened plus this mine gives 54). That case
            // runs the lucky-egg branch once; once isFindEgg is set, or in any other case, the
            // game is lost.
            if(openTileCount != backField.sideLength* backField.sideLength - backField.bombCount || isFindEgg){
                
                isWin = false;
                isGameOver = true;
                boooomMusic.Play();
                GameOver();
            }else{
                isFindEgg = true;
                backgroundMusicList.GetComponent<AudioSource>().Stop();
                luckyMusic.GetComponent<AudioSource>().Play();
                setColor = true;
                TimerControl.freezingTime = true;
                // Hides the board while the egg button is shown; LuckyEgg.OnClick turns it back
                // on.
                grid.gameObject.SetActive(false);
                luckyEgg.ShowEgg();
            }
            return;
        }
        // Only Empty cells get this far, so the fill spreads from zero-count cells and stops at
        // numbers. Flagged and opened neighbors are skipped, and because isOpened is set before
        // the recursion, no cell is visited twice.
        for (int i = 0; i < 8; i++)//周圍8個沒被打開的格子繼續開
        {
            int x = vp.x + backField.path[i, 0], y = vp.y + backField.path[i, 1];


            if(x>=0 && y>=0 && x < backField.sideLength && y < backField.sideLength && !isOpened[x * backField.sideLength + y] && rightCount[x * backField.sideLength + y] % 3 != 1)
                OpenTile(new Vector3Int(x, y, 0));

        }

    }
    /// <summary>
    /// Recursively uncovers every in-bounds cell reachable from vp, using boomPool as visited
    /// marks, and plays the explosion sound for each mine it uncovers; recursion depth can reach
    /// the cell count.
    /// </summary>
    private void Boom(Vector3Int vp){
        boomPool[vp.x*backField.sideLength+vp.y] = true;
        for(int i=0;i<8;i++){
            int x = vp.x + backField.path[i, 0], y = vp.y + backField.path[i, 1];
            int index = x*backField.sideLength+y;
            if(x>=0 && y>=0 && x < backField.sideLength && y < backField.sideLength && !boomPool[index]){
                frontMap.SetTile(new Vector3Int(x, y, 0), null);
                if(backField.GetTileTypeByPos(new Vector3Int(x,y,0)) == BackTile.TileType.Mine){
                    boooomMusic.Play();
                    
                }
                Boom(new Vector3Int(x,y,0));
            }
        }
    }
    IEnumerator load(){
        Debug.Log("waiting time");
        yield return new WaitForSeconds(1000);
    }
    private void GameOver()//OO完了
    {
        // On a win every mine gets the flag tile and rightCount 1. On a loss only correct flags
        // stay, and every other front tile, wrong flags included, is cleared. Either way cnt ends
        // as the number of mines shown as flagged.
        int cnt = 0;
        isGameOver = true;
        for (int i = 0; i < backField.sideLength * backField.sideLength; i++)
        {
            Vector3Int vp = new Vector3Int(i / backField.sideLength, i % backField.sideLength, 0);
            if (isWin && backField.isMine[i])//yayayu 雷貼紙放出來給大家看
            {
                frontMap.SetTile(vp, makeTile[1]);

                rightCount[vp.x * backField.sideLength + vp.y] = 1;
                cnt++;
            }
            else if (rightCount[i] % 3 == 1 &&backField.GetTileTypeByPos(vp) == BackTile.TileType.Mine)//有插旗
            {
                cnt++;
                //檢查有載旗的格子是不是真的有雷
            }
            else//其他貼紙嗚嗚 ㄍ'ㄌ'ㄏ(消失
            {
                frontMap.SetTile(vp, null);
            }
        }

        flagMarkTileCount = cnt;


    }
    /// <summary>
    /// The order matters: the front tiles are repainted first, then BackTile.init clears the mines
    /// so the next first click lays new ones, then the front state is reset and the static timer is
    /// zeroed and frozen until IsLegalClick starts it.
    /// </summary>
    public void GameReset()//遊戲介面重置
    { 
        for (int i = 0; i < backField.sideLength * backField.sideLength; i++)//清空前面貼紙
        {
            frontMap.SetTile(new Vector3Int(i / backField.sideLength, i % backField.sideLength, 0), makeTile[0]);

        }
        // If setColor is true, the reset came through the egg: the cover is drawn at 0.72 alpha
        // for that round and the flag is cleared. Otherwise the cover uses full alpha, and the
        // background music resumes if it had stopped.
        if(!setColor){
            frontMap.color = new Color(255f, 255f, 255f, 1f);
            if(!backgroundMusicList.GetComponent<AudioSource>().isPlaying){
                backgroundMusicList.GetComponent<AudioSource>().Play();
                luckyMusic.GetComponent<AudioSource>().Stop();
            }
        }else{
            frontMap.color = new Color(255f, 255f, 255f, 0.72f);
            setColor = false;
        }
        
        backField.init();//reset back地圖
        init();//reset front地圖
        TimerControl.currentTime=0;
        TimerControl.time=0;
        TimerControl.freezingTime=true;
        
    }
}

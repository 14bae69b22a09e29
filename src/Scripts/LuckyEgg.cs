/*
 * Button that FrontTile.ShowEgg reveals in the lucky-egg case; it starts hidden, and a click hides
 * it, turns the board grid back on and resets the game with setColor on, so the next round uses
 * the translucent cover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;

public class LuckyEgg : MonoBehaviour
{
    public FrontTile frontTile;
    public BackTile backTile;
    public Tilemap frontMap;
    public Grid grid;
    void Awake(){
        gameObject.SetActive(false);
    }
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void OnClick(){
        gameObject.SetActive(false);
        grid.gameObject.SetActive(true);
        FrontTile.setColor = true;
        frontTile.GameReset();
    }

    public void ShowEgg(){
        gameObject.SetActive(true);   
    }


}

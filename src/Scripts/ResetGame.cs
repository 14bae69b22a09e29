/*
 * Restart button that calls FrontTile.GameReset, clears the lucky-egg flag and sets iAmFirst so
 * the button's own mouse release is not taken as a board click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResetGame : MonoBehaviour
{
    public FrontTile frontTile;
    ColorBlock cb;
    ColorBlock org;
    void Awake()
    {
        cb = new ColorBlock();
        cb.highlightedColor = Color.yellow;
        org = GetComponent<Button>().colors;
    }
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        frontTile.GameReset();
        FrontTile.isFindEgg = false;
        FrontTile.iAmFirst = true;

    }

}

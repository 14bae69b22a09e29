/*
 * Copies FrontTile's flagMarkTileCount into this object's centered Text label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineCountControl : MonoBehaviour
{
	Text num;//存旗子數ㄉ
	public FrontTile frontTile;
	void Awake()
	{
		num = gameObject.GetComponent<Text>();
	}
	void Update()
	{
		num.alignment = TextAnchor.MiddleCenter;
		num.text = frontTile.flagMarkTileCount.ToString();

    }
}

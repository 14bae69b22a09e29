/*
 * Lets the player pan the main camera by dragging on this object's collider, and holds the shared
 * sensitivity and drag-frame counter that BackTile and FrontTile also use.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class DragByGrid : MonoBehaviour //用來按住滑鼠微調視角的魔法
{
    public static float sensitivityAmt;
    public static int mouseDragFrame;//按住滑鼠的frame
    
    void Awake(){
        sensitivityAmt = 0.211f;
    }
    void OnMouseDrag()
    {
        Vector3 pos = Camera.main.transform.position - Camera.main.transform.right * Input.GetAxisRaw("Mouse X") 
        * sensitivityAmt * Time.timeScale - Camera.main.transform.up * Input.GetAxisRaw("Mouse Y") * sensitivityAmt 
        * Time.timeScale;
        Camera.main.transform.position = pos;
        mouseDragFrame++;
    }

    void OnMouseUp()
    {
        
    }
}

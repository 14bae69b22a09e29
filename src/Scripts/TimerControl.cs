/*
 * Drives the on-screen seconds counter from static fields that BackTile and FrontTile also write.
 * While freezingTime is set it shows 0; otherwise it adds up frame time and advances whole seconds
 * until FrontTile reports game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerControl : MonoBehaviour
{
    Text num;//存時間ㄉ

    public FrontTile frontTile;
    static public int currentTime = 0;//跑幾秒
    static public float time = 0;//目前秒數(可能會包含小數點)
    static public bool freezingTime=true;
    void Awake()
    {
        freezingTime=true;
        num = gameObject.GetComponent<Text>();
        num.text = "0";
        time = 0f;
        currentTime = 0;

    }
    
    void Update()
    {
        if(freezingTime){
            time = 0;
            currentTime=0;
            num.text = currentTime.ToString();
            return;
        }
        time += Time.deltaTime;
        num.alignment = TextAnchor.MiddleCenter;
        // currentTime rises by at most one per frame, once time is more than a second ahead of it;
        // for example, at time 2.05 it goes from 1 to 2.
        if(time-currentTime>1 && !frontTile.isGameOver){//一秒一秒跑ㄅ
            currentTime += 1;
        }
        num.text = currentTime.ToString();

    }
}

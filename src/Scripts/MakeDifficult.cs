/*
 * Difficulty-page button handlers: each stores its level in StartGame.difficult (0 easy, 1 normal,
 * 2 hard) and loads the matching scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MakeDifficult : MonoBehaviour
{
    public void EasyClick(){
        StartGame.difficult = 0;
        SceneManager.LoadScene("EasyScene");
    }
    public void NormalClick(){
        StartGame.difficult = 1;
        SceneManager.LoadScene("NormalScene");
    }
    public void HardClick(){
        StartGame.difficult = 2;
        SceneManager.LoadScene("HardScene");
    }
}

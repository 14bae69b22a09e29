/*
 * Start-page button that loads the scene for the level stored in the static difficult field, which
 * MakeDifficult sets; being static, the value survives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StartGame : MonoBehaviour
{
    /// <summary>
    /// If no difficulty has been chosen, this is 0 and the easy scene loads.
    /// </summary>
    public static int difficult;
    void Awake(){
        Debug.Log("Awake"); 
    }
    void Start()
    {
        Debug.Log("Start");
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        Debug.Log("OnClick");
        if (difficult == 0)
        {
            SceneManager.LoadScene("EasyScene");  
        }
        else if(difficult == 1)
        {
            SceneManager.LoadScene("NormalScene");
        }
        else if(difficult == 2)
        {
            SceneManager.LoadScene("HardScene");
        }
        else
        {
            // Any value outside 0 to 2 loads the lose page.
            SceneManager.LoadScene("LosePage");  
        }

    }
}

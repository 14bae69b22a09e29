using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BackToStartPage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    private void OnClick()
    {        
        // This static survives the scene load, but the next FrontTile.Awake sets it to false.
        FrontTile.iAmFirst = true;
        SceneManager.LoadScene("StartPage");
    }

}

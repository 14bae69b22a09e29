using UnityEngine;
using UnityEngine.UI;
public class QuitGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        // Application.Quit does nothing when running inside the Unity editor.
        Application.Quit();
    }
}

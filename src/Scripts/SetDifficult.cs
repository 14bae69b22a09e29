using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SetDifficult : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        // Levels are chosen on this page through MakeDifficult, which sets StartGame.difficult.
        SceneManager.LoadScene("DifficultPage");
    }

}

using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Opens the help document in the data folder using the system handler.
/// </summary>
public class play3 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
            
    }

    void OnMouseDown()
    {
        Application.OpenURL(Application.dataPath + "/A.docx");

    }
    void Update()
    {
        
    }
}

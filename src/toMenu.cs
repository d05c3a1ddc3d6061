using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Returns to the menu by loading scene 1, leaving worldSize as it is.
/// </summary>
public class toMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
            
    }

    void OnMouseDown()
    {
        Application.LoadLevel(1);
 
        
    }
    void Update()
    {
        
    }
}

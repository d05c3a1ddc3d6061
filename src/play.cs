using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Restarts: clears the check flag and reloads scene 0 at the same size.
/// </summary>
public class play : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
            
    }

    void OnMouseDown()
    {
        Generate.flag = false;
        Application.LoadLevel(0);
 
        
    }
    void Update()
    {
        
    }
}

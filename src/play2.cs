using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Moves to a grid 2 cells wider, then reloads scene 0.
/// </summary>
public class play2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
            
    }

    void OnMouseDown()
    {
        Generate.flag = false;
        // Static, so the new size outlives the reload; generate then builds with it.
        Generate.worldSize += 2;
        Application.LoadLevel(0);
 
        
    }
    void Update()
    {
        
    }
}

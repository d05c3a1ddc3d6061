using UnityEngine;

/// <summary>
/// Starts the connection check; Generate.Update runs it on the following frames.
/// </summary>
public class Ventel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
            
    }

    void OnMouseDown()
    {

        Generate.flag = true;
        
 
        
    }
    void Update()
    {
        
    }
}

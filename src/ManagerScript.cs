using UnityEngine;

/// <summary>
/// Activates the assigned object when the scene starts.
/// </summary>
public class ManagerScript : MonoBehaviour
{
    public GameObject gameObject1;

    // Start is called before the first frame update
    void Start()
    {
        gameObject1.SetActive(true);

    }

    // Update is called once per frame
    void Update()
    {
        

    }
}

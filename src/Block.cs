/*
 * Lets the player turn a pipe tile by clicking it: a ray at the cursor finds the tile, which turns
 * a quarter turn clockwise. Its code in Generate.matrix is rewritten to the code whose open sides,
 * as Generate.dfs reads them, are the old sides turned the same way. Straight codes 1 and 2 swap,
 * and corners cycle 3, 5, 4, 6.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Block : MonoBehaviour
{
    public string type;
    public GameObject[] block;
    /// <summary>
    /// Shared by all Block instances; counts every click, even on a cell whose code is outside 1 to
    /// 6, and Generate.OnGUI shows it.
    /// </summary>
    public static int colClick = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnMouseDown()
    {
        colClick++;
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        // Tiles sit 10 world units apart, so a tile at (30, 10) reads matrix[3, 1].
        int currBlock = Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10];
        if (currBlock == 1)
        {
            hit.transform.Rotate(new Vector3(0, 0, -90));
            Generate.matrix[(int)hit.transform.position.x/10, (int)hit.transform.position.y / 10] = 2;
        }
        else if (currBlock == 2)
        {
            hit.transform.Rotate(new Vector3(0, 0, -90));
            Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10] = 1;
        }
        else if (currBlock == 3)
        {
            hit.transform.Rotate(new Vector3(0, 0, -90));
            Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10] = 5;
        }
        else if (currBlock == 4)
        {
            hit.transform.Rotate(new Vector3(0, 0, -90));
            Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10] = 6;
        }
        else if (currBlock == 5)
        {
            hit.transform.Rotate(new Vector3(0, 0, -90));
            Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10] = 4;
        }
        else if (currBlock == 6)
        {
            hit.transform.Rotate(new Vector3(0, 0, -90));
            Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10] = 3;
        }
        Debug.Log(Generate.matrix[(int)hit.transform.position.x / 10, (int)hit.transform.position.y / 10]);
    }
    void Update()
    {
        if (type == "pipe")
        {
        }  
    }
}

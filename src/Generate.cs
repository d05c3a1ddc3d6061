/*
 * Builds and checks a pipe puzzle in the worldSize square of the static matrix. Start runs
 * generate, which walks one random up-or-right path of tile codes and fills the other cells with
 * random codes. It then runs invert, which mirrors each column, and instantiate, which spawns one
 * prefab per cell. Block clicks rewrite matrix in place. Once flag is set, Update runs dfs from
 * the start corner and shows startGame or endGAme depending on whether the far corner was reached.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Generate : MonoBehaviour
{

    public GameObject[] block;
    public GameObject[] blockW;

    
    DateTime timer = DateTime.Now;
    TimeSpan elapsed;

    public Camera camera;

    public static bool flag = false;
    bool[,] vis = new bool[100, 100];

    float sec = 0;
    

    /// <summary>
    /// Static, so it persists across scene reloads; generate clears it before each level.
    /// </summary>
    public static int[,] matrix = new int[100, 100];
    public static int worldSize = 5;
    public GameObject endGAme, startGame;
    // Start is called before the first frame update
    void Start()
    {
        vis[0, worldSize - 1] = true;
        // The order matters: generate writes the start at [0,0], and invert moves it to [0,
        // worldSize-1], where instantiate and Update expect it.
        generate(worldSize,5);
        invert(worldSize);
        instantiate(worldSize);
    }
    void instantiate(int x)
    {

        // Codes 7 and 8 have no case below, so the start prefab is placed here by hand at the
        // flipped start cell.
        Instantiate(block[7], new Vector3(0, (worldSize - 1) * 10, 0), new Quaternion());

        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < x; j++)
            {
                switch (matrix[i, j])
                {
                    case 0:
                        Instantiate(block[0], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;

                    case 1:
                        Instantiate(block[1], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;
                    case 2:
                        Instantiate(block[2], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;
                    case 3:
                        Instantiate(block[3], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;
                    case 4:
                        Instantiate(block[4], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;
                    case 5:
                        Instantiate(block[5], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;
                    case 6:
                        Instantiate(block[6], new Vector3(i * 10, j * 10, 0), new Quaternion());
                        break;


                }
            }
        }
    }
    /// <summary>
    /// Swaps j with x-j-1 in every column; for x = 5, rows 0 and 4 swap, rows 1 and 3 swap, and row
    /// 2 stays.
    /// </summary>
    void invert(int x)
    {
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < x / 2; j++)
            {
                int a = matrix[i, j];
                matrix[i, j] = matrix[i, x - j - 1];
                matrix[i, x - j - 1] = a;
            }
        }
    }
    /// <summary>
    /// Each path cell's code records how the walk entered and left it: 1 is up then up, 2 is right
    /// then right, 3 is up then right, and 4 is right then up. The arrival direction is read back
    /// from the previous cell's code.
    /// </summary>
    void generate(int x, int pipeNum)
    {
        Array.Clear(matrix, 0, matrix.Length);
        Vector2 curr = new Vector2(0, 1);
        matrix[0, 0] = 7;
        matrix[x - 1, x - 1] = 8;
        while (true)
        {

            // Taken when the cell below holds 1 or 4, meaning the walk arrived moving up. Since &&
            // binds before ||, the first cell [0,1] always passes through the last clause.
            if (curr.y < x && curr.y > 0  && (matrix[(int)curr.x, (int)curr.y - 1] == 1 || matrix[(int)curr.x, (int)curr.y - 1] == 4) || (curr.x == 0 && curr.y == 1))
            {
                // t runs from 0 to worldSize-1, so at size 5 the walk goes straight on four values
                // in five, and larger sizes turn more often.
                int t = UnityEngine.Random.RandomRange(0, worldSize);
                // The last column forces a move up and the top row forces a turn right, so x never
                // passes x-1.
                if (t <= 3 && curr.y != x - 1 || curr.x == x - 1)
                {
                    matrix[(int)curr.x, (int)curr.y] = 1;
                    curr.y++;
                }
                else
                {
                    matrix[(int)curr.x, (int)curr.y] = 3;
                    curr.x++;

                }
            }
            else if (curr.x < x  && curr.x > 0 && (matrix[(int)curr.x - 1, (int)curr.y] == 2 || matrix[(int)curr.x - 1, (int)curr.y] == 3)|| (curr.x == 0 && curr.y == 1))
            {
                int t = UnityEngine.Random.RandomRange(0, worldSize);
                // Mirror of the rule above: the top row forces a move right, and the last column
                // forces code 4 and a move up.
                if ((t <= 3  || curr.y == x - 1) && curr.x != x - 1)
                {
                    matrix[(int)curr.x, (int)curr.y] = 2;
                    curr.x++;
                }
                else
                {
                    matrix[(int)curr.x, (int)curr.y] = 4;
                    curr.y++;

                }
            }
            else
            {
                // The only way out is up from [x-1, x-1]. After that step y equals x, the first
                // test fails, and the second reads a cell beyond the grid that the clear left at
                // 0.
                break;
            }
            print(matrix[(int)curr.x, (int)curr.y]);
        }




        for (int i = 0; i < worldSize; i++)
        {
            for (int j = 0; j < worldSize; j++)
            {
                if (matrix[i, j] == 0)
                {
                    // Code 6 is never written by the walk or by this fill, so it appears only
                    // after a Block click rotates a corner.
                    matrix[i, j] = UnityEngine.Random.RandomRange(1, 6);
                }

            }
        }




    }

    /// <summary>
    /// Recursive flood along open sides: 1 opens j-1 and j+1, 2 opens i-1 and i+1, 3 opens i-1 and
    /// j-1, 4 opens j+1 and i+1, 5 opens i-1 and j+1, and 6 opens i+1 and j-1. A neighbour is
    /// entered only when it is inside the grid, unvisited, and open back toward this cell, so
    /// stepping to j-1 needs 1, 4 or 5.
    /// </summary>
    void dfs(int i, int j)
    {
        print(i + " " + j);
        
        
        vis[i, j] = true;
        // Finds the tile object at this cell's world point and gives it the sprite of blockW's
        // entry for the same code.
        RaycastHit2D hit = Physics2D.Raycast(new Vector3(i*10,j*10,0), Vector2.zero);
        hit.transform.GetComponent<SpriteRenderer>().sprite = blockW[matrix[i, j]].transform.GetComponent<SpriteRenderer>().sprite;
        hit.transform.rotation = new Quaternion(0,0,0,0);
        if (matrix[i, j] == 1)
        {
            
            if (j > 0 && vis[i, j - 1] == false)
            {
                if (matrix[i, j-1] == 5 || matrix[i, j-1] == 4 || matrix[i, j - 1] == 1)
                    dfs(i, j - 1);
            }
            if (j < worldSize -1 && vis[i, j + 1] == false)
            {
                if (matrix[i, j + 1] == 3 || matrix[i, j+1] == 6 || matrix[i, j + 1] == 1)
                    dfs(i, j + 1);
            }
        }
        if ((matrix[i, j] == 2))
        {
            if (i > 0 && vis[i - 1, j] == false)
            {
                if (matrix[i - 1, j] == 2 || matrix[i - 1, j] == 4 || matrix[i - 1, j] == 6)
                    dfs(i - 1, j );
            }
            if (i < worldSize -1 && vis[i + 1, j] == false)
            {
                if (matrix[i + 1, j] == 5 || matrix[i + 1, j] == 3 || matrix[i + 1, j] == 2)
                    dfs(i + 1, j );
            }
        }
        if ((matrix[i, j] == 3))
        {
            if (i > 0 && vis[i - 1, j] == false)
            {
                if (matrix[i - 1, j] == 4 || matrix[i - 1, j] == 6 || matrix[i-1,j] == 2)
                    dfs(i - 1, j );
            }
            if (j > 0 && vis[i, j-1] == false)
            {
                if (matrix[i , j-1] == 5 || matrix[i, j-1] == 4 || matrix[i, j - 1] == 1)
                    dfs(i, j - 1);
            }
        }
        if ((matrix[i, j] == 4))
        {
            if (j  < worldSize - 1 && vis[i, j+1] == false)
            {
                if (matrix[i, j + 1] == 3 || matrix[i, j+1] == 6 || matrix[i, j+1] == 1)
                    dfs(i, j + 1);
            }
            if (i < worldSize -1 && vis[i + 1, j] == false)
            {
                if (matrix[i + 1, j] == 5 || matrix[i+1,j] == 3 || matrix[i + 1, j] == 2)
                    dfs(i + 1, j );
            }
        }
        if ((matrix[i, j] == 5))
        {
            if (i > 0 && vis[i - 1, j] == false)
            {
                if (matrix[i - 1, j] == 4 || matrix[i-1,j] == 6 || matrix[i-1,j] == 2)
                    dfs(i - 1, j);
            }
            if (j < worldSize -1 && vis[i, j+1] == false)
            {
                if (matrix[i, j+1 ] == 3 || matrix[i, j+1] == 6 || matrix[i, j + 1] == 1)
                    dfs(i, j + 1);
            }
        }
        if ((matrix[i, j] == 6))
        {
            if (i < worldSize  - 1 && vis[i + 1, j] == false)
            {
                if (matrix[i + 1, j] == 5 || matrix[i+1,j] == 3 || matrix[i+1,j] == 2)
                    dfs(i + 1, j);
            }
            if (j > 0 && vis[i, j - 1] == false)
            {
                if (matrix[i, j - 1] == 5 || matrix[i, j-1] == 4 || matrix[i, j - 1] == 1)
                    dfs(i, j - 1);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

        // flag is static and stays set until play or play2 clears it before a reload, so while it
        // is set the reset and search repeat every frame.
        if (flag == true)
        {
            for (int i = 0; i < worldSize; i++)
            {
                for (int j = 0; j < worldSize; j++)
                {
                    vis[i, j] = false;

                }
            }

            vis[0, worldSize - 1] = true;
            // Starts from the cell below the start corner, if it opens up toward it; the vis flag
            // set just before keeps the search from re-entering the corner.
            if (matrix[0, worldSize - 2] == 5 || matrix[0, worldSize - 2] == 4 || matrix[0, worldSize - 2] == 1)
                dfs(0, worldSize-2);
            // This far corner is where invert moved the walk's last cell [x-1, x-1].
            if(vis[worldSize-1, 0] == true)
            {
                startGame.SetActive(true);
            }
            else
            {
                endGAme.SetActive(true);
            }
        }
        sec += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            // Each arrow press pans the camera 5 units, half a tile, and sets its z to -1.
            camera.transform.SetPositionAndRotation(new Vector3(camera.transform.position.x, camera.transform.position.y - 5, -1), new Quaternion());
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            camera.transform.SetPositionAndRotation(new Vector3(camera.transform.position.x, camera.transform.position.y + 5, -1), new Quaternion());
            
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            camera.transform.SetPositionAndRotation(new Vector3(camera.transform.position.x + 5, camera.transform.position.y, -1), new Quaternion());
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            camera.transform.SetPositionAndRotation(new Vector3(camera.transform.position.x - 5, camera.transform.position.y, -1), new Quaternion());
        }
    }
    void OnGUI()
    {
        GUI.Label(new Rect(100f, 60f, 100f, 100f), Block.colClick.ToString());
        GUI.Label(new Rect(100f, 50f, 100f, 100f), sec.ToString());


    }
}

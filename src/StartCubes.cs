/*
 * Creates 20 cube widgets from the cubes prefab as children spread across this sprite's width,
 * named Cube1 to Cube20 so the sequencer can find them by name. Only the first five are visible.
 */
using UnityEngine;

public class StartCubes : MonoBehaviour {

    public GameObject cubes;
    float topPanel;
    float CubeSizeX;
    int cubesNumber = 20;
    // Use this for initialization
    void Start()
    {
        topPanel = GetComponent<UISprite>().width;
        // Keeps a 40-unit margin: a width of 440 gives (440-40)/20 = 20 per cube.
        CubeSizeX = (topPanel - 40)/cubesNumber;

        CreateCubes(cubesNumber);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void CreateCubes(int cub_num)
    {
        for (int i = 1; i <= cubesNumber; i++)
        {
            GameObject Cube = NGUITools.AddChild(gameObject, cubes);
            Cube.GetComponent<UIWidget>().width = (int) CubeSizeX;
            Cube.name = "Cube" + i;
            // With a width of 440 and cube size 20, Cube1 sits at x = -215 + 20 = -195, and each
            // next cube is 20 further right.
            Cube.transform.localPosition = new Vector3((-topPanel+10) / 2 + i*CubeSizeX, 0);
            if (i>5)
            {
                Cube.GetComponent<UISprite>().alpha = 0;
            }
        }
    }
}

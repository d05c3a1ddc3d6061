// Does the engine's part: builds the two scenes in code, as their scene files would hold them, and
// plays them through the stand-in's loop from typed commands, starting in scene 0.
using System;
using System.Globalization;
using UnityEngine;

Engine.scenes = Scenes.Build;
Engine.Load(0);
Console.Write(Engine.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
        && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
    {
        Engine.Click(x, y);
    }
    else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key))
    {
        Engine.Key(key);
    }
    else if (words.Length == 2 && words[0] == "frame" && int.TryParse(words[1], out int frames) && frames >= 0)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }
    else
    {
        Console.WriteLine("commands: click X Y | key UpArrow|DownArrow|LeftArrow|RightArrow | frame N");
        continue;
    }
    Console.Write(Engine.Screen());
}

/// <summary>
/// Scene 0, the level, and scene 1, the menu, with their fields set as the inspector would set them.
/// Sprites are blank placeholders named for what they show; buttons stand left of the grid.
/// </summary>
public static class Scenes
{
    public static GameObject[] Build(int index)
    {
        return index == 0 ? Level() : Menu();
    }

    static GameObject[] Level()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        GameObject level = new GameObject("Generate", typeof(Generate));
        Generate generate = level.GetComponent<Generate>();
        generate.block = new GameObject[8];
        generate.blockW = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            generate.block[i] = Sprite("pipe" + i, 0, 0, typeof(Block));
            generate.block[i].GetComponent<Block>().type = "pipe";
            generate.blockW[i] = Sprite("lit" + i, 0, 0);
        }
        generate.block[7] = Sprite("valve", 0, 0, typeof(Ventel));
        generate.camera = camera.GetComponent<Camera>();
        generate.startGame = Hidden(Sprite("play2", -20, 0, typeof(play2)));
        generate.endGAme = Hidden(Sprite("play", -20, 20, typeof(play)));
        return new[] { camera, level, generate.startGame, generate.endGAme, Sprite("toMenu", -20, 40, typeof(toMenu)) };
    }

    static GameObject[] Menu()
    {
        GameObject menu = Hidden(Sprite("menu", 20, 0));
        GameObject manager = new GameObject("Manager", typeof(ManagerScript));
        manager.GetComponent<ManagerScript>().gameObject1 = menu;
        return new[] { new GameObject("Main Camera", typeof(Camera)), Sprite("play", 0, 0, typeof(play)), Sprite("play3", 0, 20, typeof(play3)), menu, manager };
    }

    static GameObject Sprite(string name, float x, float y, params Type[] scripts)
    {
        GameObject sprite = new GameObject(name, scripts);
        sprite.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        sprite.transform.position = new Vector3(x, y, 0);
        return sprite;
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }
}

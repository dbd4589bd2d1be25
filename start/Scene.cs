using UnityEngine;

/// <summary>
/// The game's scene, as the Unity scene would hold it, and the frames that run it.
/// </summary>
public class Scene
{
    public const float FrameTime = 1 / 60f;
    public readonly GameObject Pivot;
    public readonly Rotating View;
    public readonly MenuScript Menu;
    public readonly TetrisScript Tetris;

    public Scene()
    {
        PlayerLoop.Load();
        Screen.width = 800;
        Screen.height = 600;
        // One view pivot, that is both the menu's Rot and the game's Rotpos.
        Pivot = new GameObject("Rot");
        View = Pivot.AddComponent<Rotating>();

        Menu = new GameObject("Menu").AddComponent<MenuScript>();
        Menu.Rot = Pivot;
        Menu.Tetristex = Asset<Material>("Tetristex");
        Menu.Starttex = Asset<Texture>("Starttex");
        Menu.Exittex = Asset<Texture>("Exittex");
        Menu.Settingstex = Asset<Texture>("Settingstex");
        Menu.TMCModetex = Asset<Texture>("TMCModetex");
        Menu.Soundontex = Asset<Texture>("Soundontex");
        Menu.Soundofftex = Asset<Texture>("Soundofftex");
        Menu.Play = Asset<Texture>("Play");
        Menu.Reset = Asset<Texture>("Reset");
        Menu.Ylock = Asset<Texture>("Ylock");
        Menu.Cursore = Asset<Texture2D>("Cursore");
        Menu.V = Asset<Font>("V");
        Menu.textstyle = new GUIStyle();

        GameObject game = new GameObject("Tetris");
        Tetris = game.AddComponent<TetrisScript>();
        // Spawned shapes reach x+2 and z+2 from the middle, so 5 is the least width and depth.
        Tetris.width = 5;
        Tetris.height = 9;
        Tetris.depth = 5;
        Tetris.tetriscycledelay = 1;
        Tetris.PeiceOBJ = GameObject.Asset("PeiceOBJ");
        Tetris.PeiceOBJ.tag = "Piece";
        Tetris.PeiceOBJ.AddComponent<MeshRenderer>().material = Asset<Material>("PeiceMaterial");
        Tetris.lighte = new GameObject("lighte");
        Tetris.lighte.AddComponent<Light>();
        Tetris.floore = new GameObject("floore");
        Tetris.Rotpos = Pivot;
        Tetris.Shoot = new GameObject("Shoot");
        Tetris.AS = game.AddComponent<AudioSource>();
        Tetris.Land = Asset<AudioClip>("Land");
        Tetris.Clear = Asset<AudioClip>("Clear");
        Tetris.Rotate = Asset<AudioClip>("Rotate");
        Tetris.Tick = Asset<AudioClip>("Tick");
        Tetris.GO = Asset<AudioClip>("GO");
        Tetris.Err = Asset<AudioClip>("Err");
        Tetris.Box = new GameObject("Box").AddComponent<LineRenderer>();
        Tetris.Box.positionCount = 17;
        Tetris.MS = Menu;
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    public void Frame()
    {
        PlayerLoop.Frame(FrameTime);
    }

    public void Wait(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
        {
            Frame();
        }
    }

    /// <summary>
    /// The keys are down for one frame.
    /// </summary>
    public void Press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Input.Hold(key);
        }
        Frame();
        foreach (KeyCode key in keys)
        {
            Input.Release(key);
        }
    }

    /// <summary>
    /// Clicks the middle of the control that the last frame drew with this texture, in one
    /// frame; false when the last frame drew none.
    /// </summary>
    public bool Click(string texture)
    {
        Control control = GUI.drawn.Find(drawn => drawn.texture == texture);
        if (control == null)
        {
            return false;
        }
        Input.Click(control.position.center);
        Frame();
        return true;
    }

    /// <summary>
    /// The names of the piece objects in the scene.
    /// </summary>
    public string[] Pieces()
    {
        return System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Piece"), piece => piece.name);
    }
}

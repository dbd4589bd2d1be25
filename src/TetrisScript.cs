/*
 * Runs a three-dimensional falling-block game on a bool grid of width by height by depth cells,
 * where true marks an occupied cell. Update branches on the menu component's State string. In
 * Running, a timed cycle drops or lands the falling piece, clears full lines and spawns the next
 * piece, and every frame applies rotation or sideways moves from input. The falling piece is kept
 * as cell coordinates in ActivePieces, and each change to them is also written into Grid.
 * RenderCycle and DeRenderCycle then make or destroy one named object per cell so the scene
 * follows the grid.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TetrisScript : MonoBehaviour
{
    /// <summary>
    /// Grid sizes along x, y and z; y is the vertical axis that pieces fall down.
    /// </summary>
    public int width;
    public int height;
    public int depth;
    /// <summary>
    /// Static, so one count is shared by every instance of this class. It gains one point per cell
    /// of each landed piece and one per cleared cell.
    /// </summary>
    public static int score;

    //Grid
    public bool[,,] Grid;

    //Objects
    public GameObject PeiceOBJ;
    public GameObject lighte;
    public GameObject floore;
    public GameObject Rotpos;
    public GameObject Shoot;

    //Sounds
    public AudioSource AS;
    /// <summary>
    /// Land plays on landing, Clear per cleared cell, Rotate for both turns and moves, Tick each
    /// cycle, GO at game over and Err for refused input, each only when MS.sound is set.
    /// </summary>
    public AudioClip Land;
    public AudioClip Clear;
    public AudioClip Rotate;
    public AudioClip Tick;
    public AudioClip GO;
    public AudioClip Err;
    /// <summary>
    /// Time left before the next cycle; Update drains it faster as speedmult and Gspeedmult grow.
    /// </summary>
    float cooldown;
    public float tetriscycledelay;
    /// <summary>
    /// Set when cooldown runs out and cleared at the end of the cycle it triggers.
    /// </summary>
    bool runtetriscycle;

    //Debug
    public string Logoutput;

    //Public Prefabs
    public LineRenderer Box;

    //Variables
    public Vector3 movement;
    /// <summary>
    /// Cells of the falling piece in grid coordinates, held as whole-number floats. It is emptied
    /// on landing and refilled by CreateNewPeice in the same cycle unless the game ends.
    /// </summary>
    public List<Vector3> ActivePieces;
    /// <summary>
    /// 10 while a fast-drop input is held, otherwise 1.
    /// </summary>
    float speedmult;
    public float Gspeedmult;
    /// <summary>
    /// Set per piece by CreateNewPeice and used for the light and for newly made cell objects. With
    /// TMC on, it is replaced by a random color for each occupied cell every frame.
    /// </summary>
    public Color activepeicescolor;
    /// <summary>
    /// Supplies State, sound and TMC; Update branches on State and sets it to "Game Over" when the
    /// top layer fills.
    /// </summary>
    public MenuScript MS;
    public bool reset;
    
    /// <summary>
    /// Has to run before the first Running frame. It builds Grid and ActivePieces and sets
    /// runtetriscycle, so the first cycle finds no active cells and spawns a piece.
    /// </summary>
    void Start()
    {
        //initializes array
        Grid = new bool[width, height, depth];
        //initalizes active peice list
        ActivePieces = new List<Vector3>(0);
        //Calculates the position of the bounding box
        Vector3 boundingbox = new Vector3(-0.5f, -0.5f, -0.5f);
        //Sets it so the tetris function is run at start, important for creating initial peice
        runtetriscycle = true;
        //Creates the bounding box
        Box.SetPosition(0, boundingbox);
        // The seventeen points trace all twelve edges of a box from -0.5 to each size minus 0.5,
        // so cells at integer coordinates sit inside unit cubes. Some edges are drawn twice, and
        // points 14 and 15 are the same.
        Box.SetPosition(1, new Vector3(boundingbox.x, height - .5f, boundingbox.z));
        Box.SetPosition(2, new Vector3(boundingbox.x, height - .5f, depth - .5f));
        Box.SetPosition(3, new Vector3(width - .5f, height - .5f, depth - .5f));
        Box.SetPosition(4, new Vector3(width - .5f, height - .5f, boundingbox.z));
        Box.SetPosition(5, new Vector3(width - .5f, boundingbox.y, boundingbox.z));
        Box.SetPosition(6, new Vector3(width - .5f, boundingbox.y, depth - .5f));
        Box.SetPosition(7, new Vector3(boundingbox.x, boundingbox.y, depth - .5f));
        Box.SetPosition(8, new Vector3(boundingbox.x, boundingbox.y, boundingbox.z));
        Box.SetPosition(9, new Vector3(width - .5f, boundingbox.y, boundingbox.z));
        Box.SetPosition(10, new Vector3(width - .5f, height - .5f, boundingbox.z));
        Box.SetPosition(11, new Vector3(boundingbox.x, height - .5f, boundingbox.z));
        Box.SetPosition(12, new Vector3(boundingbox.x, height - .5f, depth - .5f));
        Box.SetPosition(13, new Vector3(boundingbox.x, boundingbox.y, depth - .5f));
        Box.SetPosition(14, new Vector3(width - .5f, boundingbox.y, depth - .5f));
        Box.SetPosition(15, new Vector3(width - .5f, boundingbox.y, depth - .5f));
        Box.SetPosition(16, new Vector3(width - .5f, height - .5f, depth - .5f));
        //Calculates the floors position based on width and depth
        floore.transform.position = new Vector3((width - 1) / 2.0f, -.44f, (depth - 1) / 2.0f);
        //Calculates the rotation positions position based on width height and depth
        Rotpos.transform.position = new Vector3((width - 1) / 2.0f, (height + 1) / 2, (depth - 1) / 2.0f);
        //Calculates the shoot position based on width height and depth
        Shoot.transform.position = new Vector3((width - 1) / 2.0f, (2f * height) / 2 + 3, (depth - 1) / 2.0f);
        //scales floor
        floore.transform.localScale = new Vector3(width/10.0f, 1, depth/10.0f);
        Shoot.transform.localScale = new Vector3(width * 50, height * 30, depth * 50);
        // Starts the global speed factor at 1; the Menu state also sets it back to 1.
        Gspeedmult = 1;
    }

    // Update is called once per frame
    void Update()
    {
        //Main Logic, if in the menu, skip all that.
        if(MS.State == "Reset")
        {
            // Clears up to width*height*depth objects tagged "Piece", one per pass; each is
            // destroyed at once, so the next pass finds another. The grid and the active list are
            // rebuilt on every pass, which has the same result as doing it once.
            for(int i =0; i<height*width*depth; i++)
            {
                DestroyImmediate(GameObject.FindWithTag("Piece"));
                Grid = new bool[width, height, depth];
                ActivePieces.Clear();
            }


        }else if(MS.State == "Menu")
        {
            // Resets the speed growth, so the next Running period starts from base speed.
            Gspeedmult = 1.0f;
            //In the menu
        }else if (MS.State == "Running")
        {
            //If holding space, keypad enter or the left mouse button, peices move faster
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.KeypadEnter) || Input.GetMouseButton(0))
            {
                speedmult = 10;
            }else
            {
                speedmult = 1;
            }
            //Decrease cooldown and increase speed mult over time
            cooldown -= Time.deltaTime * speedmult * Gspeedmult;
            // Example: with speedmult 1 the factor grows by 1 every 150 seconds, and holding
            // fast-drop makes it grow ten times as fast. Cooldown drains by both factors, so at
            // Gspeedmult 2 and speedmult 10 it drains twenty seconds per second.
            Gspeedmult += speedmult * Time.deltaTime / 150;
            //Run Render/De-Render cycle and block moving cycle
            if (cooldown < 0)
            {
                // Cooldown is set back to the full delay rather than topped up, so leftover
                // negative time is dropped and at most one cycle runs per frame.
                runtetriscycle = true;
                cooldown = tetriscycledelay;
            }

            if (runtetriscycle)
            {
                lighte.GetComponent<Light>().color = activepeicescolor;
                //Block moving cycle
                bool bottom = true;
                for (int i = 0; i < ActivePieces.Count; i++)
                {
                    if (ActivePieces[i].y - 1 >= 0)
                    {
                        if (!Grid[(int)ActivePieces[i].x, (int)ActivePieces[i].y - 1, (int)ActivePieces[i].z])
                        {
                            continue;
                        }
                        else if (ActivePieces.Contains(new Vector3(ActivePieces[i].x, ActivePieces[i].y - 1, ActivePieces[i].z)))
                        {
                            continue;
                        }
                    }

                    bottom = false;
                }
                // Landing adds one point per cell. The cells stay set in Grid and only leave
                // ActivePieces, so they become fixed blocks.
                if (!bottom)
                {
                    for(int i = 0; i< ActivePieces.Count; i++)
                    {
                        score++;
                    }
                    ActivePieces.Clear();    
                    if (MS.sound)
                    {
                        AS.PlayOneShot(Land);
                    }
                }
                else
                {
                    for (int i = 0; i < ActivePieces.Count; i++)
                    {
                        // The result of this old-then-new update depends on list order. Example:
                        // with A at y 5 listed before B at y 4, A sets layer 4 true, then B sets
                        // it false while A now sits there. The re-marking loop after input
                        // restores it.
                        Grid[(int)ActivePieces[i].x, (int)ActivePieces[i].y, (int)ActivePieces[i].z] = false;
                        Grid[(int)ActivePieces[i].x, (int)ActivePieces[i].y - 1, (int)ActivePieces[i].z] = true;
                        ActivePieces[i] = new Vector3(ActivePieces[i].x, ActivePieces[i].y - 1, ActivePieces[i].z);
                    }
                }
                // Amounts to ActivePieces.Count == 0. It is true right after landing, and on the
                // first cycle after Start.
                bool empty = true;
                //Check if ActivePieces is empty
                //Create new peice if so
                for (int i = 0; i < ActivePieces.Count; i++)
                {
                    empty = false;
                }

                if (empty)
                {
                    bool GONOW = false;

                    // Any occupied cell on the top layer, where new pieces spawn, ends the game
                    // instead of spawning.
                    for (int i = 0; i < Grid.GetLength(0); i++)
                    {
                        for (int j = 0; j < Grid.GetLength(2); j++)
                        {
                            if (Grid[i, Grid.GetLength(1) - 1, j])
                            {
                                GONOW = true;
                            }
                        }
                    }
                   

                    if (!GONOW)
                    {
                        //Marks the blocks that are in full rows
                        bool[,,] lines = new bool[width, height, depth];
                        //Finds full rows along z and along x on each layer
                        for (int i = 0; i < height; i++)
                        {
                            // On layer i, a line along z at x = j is full when all depth cells are
                            // set; lines along x are checked the same way below. A cell where two
                            // full lines cross is marked once, since lines is bool.
                            for (int j = 0; j < width; j++)
                            {
                                int sum = 0;
                                for (int k = 0; k < depth; k++)
                                {
                                    // Convert.ToInt32 turns true into 1, so sum counts the filled
                                    // cells of the line.
                                    sum += System.Convert.ToInt32(Grid[j, i, k]);
                                }
                                if (sum == depth)
                                {
                                    for (int k = 0; k < depth; k++)
                                    {
                                        lines[j, i, k] = true;
                                    }
                                }
                            }
                            for (int j = 0; j < depth; j++)
                            {
                                int sum = 0;
                                for (int k = 0; k < width; k++)
                                {
                                    sum += System.Convert.ToInt32(Grid[k, i, j]);
                                }
                                if (sum == width)
                                {
                                    for (int k = 0; k < width; k++)
                                    {
                                        lines[k, i, j] = true;
                                    }
                                }
                            }
                        }

                        //Compare and delete
                        for (int j = 0; j < width; j++)
                        {
                            // Each column is walked from the top down. A higher marked cell is
                            // then removed before a lower removal shifts it; walking bottom up,
                            // the higher mark would point at the cell that slid into its place.
                            for (int i = height - 1; i >= 0; i--)
                            {
                                for (int k = 0; k < depth; k++)
                                {
                                    if (lines[j, i, k])
                                    {
                                        lines[j, i, k] = false;
                                        score++;
                                        Grid[j, i, k] = false;
                                        // Shifts only this (x, z) column down one from layer i, so
                                        // a full line clears just its own columns, not the whole
                                        // layer. The top cell keeps its value, which is empty
                                        // because the top-layer check found nothing there.
                                        // Example: height 5, i 2 copies layer 3 to 2 and then 4 to
                                        // 3.
                                        for (int l = 0; l < height - i - 1; l++)
                                        {
                                            Grid[j, i + l, k] = Grid[j, i + 1 + l, k];                                        
                                        }
                                        if (MS.sound)
                                        {
                                            // Play restarts the single Clear clip, so clearing
                                            // many cells in one cycle replays it from the start
                                            // rather than layering copies.
                                            AS.clip = Clear;
                                            AS.Play();
                                        }
                                    }
                                }
                            }
                        }
                        // Spawns only after clearing, so the new piece starts over the settled
                        // grid.
                        CreateNewPeice();
                    }
                    else
                    {
                        print("GameOver");
                        // The rest of this frame still handles input and rendering; later frames
                        // skip the Running branch.
                        MS.State = "Game Over";

                        if (MS.sound)
                        {
                            AS.PlayOneShot(GO);
                        }
                    }                                    
                }

                runtetriscycle = false;
                if (MS.sound)
                {
                    // Ticks once per cycle, including the cycle that lands or spawns.
                    AS.PlayOneShot(Tick);
                }
            }
            //Rotation cycle
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetMouseButton(1))
            {
                // Holding LeftShift or the right mouse button turns the arrow and keypad keys into
                // rotations. If several are pressed in the same frame, the last matched matrix
                // wins.
                int[,] rot = new int[3, 3];
                bool rotate = false;
                //If input is left right test
                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.Keypad6))
                {
                    // Each row gives one new coordinate from the offset (nx, ny, nz). This one
                    // maps it to (ny, -nx, nz), a quarter turn about z; Left turns the other way,
                    // Up and Down turn about x, and Z and X turn about y.
                    rot = new int[,] { { 0, 1, 0 }, { -1, 0, 0 }, { 0, 0, 1 } };
                    rotate = true;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.Keypad4))
                {
                    rot = new int[,] { { 0, -1, 0 }, { 1, 0, 0 }, { 0, 0, 1 } };
                    rotate = true;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Keypad5))
                {
                    rot = new int[,] { { 1, 0, 0}, { 0, 0, 1}, { 0, -1, 0 } };
                    rotate = true;
                }
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Keypad8))
                {
                    rot = new int[,] { { 1, 0, 0}, { 0, 0, -1}, { 0, 1, 0 } };
                    rotate = true;
                }
                if (Input.GetKeyDown(KeyCode.Z)||Input.GetKeyDown(KeyCode.Keypad7))
                {
                    rot = new int[,] { { 0, 0, -1}, { 0, 1, 0}, { 1, 0, 0 } };
                    rotate = true;
                }
                if (Input.GetKeyDown(KeyCode.X)||Input.GetKeyDown(KeyCode.Keypad9))
                {
                    rot = new int[,] { { 0, 0, 1 }, { 0, 1, 0 }, { -1, 0, 0 } };
                    rotate = true;
                }
                if (rotate)
                {
                    // The first pass only tests. The piece changes only if no rotated cell leaves
                    // the grid or lands on a fixed block, and offsets are taken from the rounded
                    // mean cell, so the piece turns about a grid cell.
                    bool conflict = false;
                    for (int i = 0; i < ActivePieces.Count; i++)
                    {
                        Vector3 avgpiece = GetAvgPeice(ActivePieces);
                        int nx = (int)ActivePieces[i].x - (int)avgpiece.x;
                        int ny = (int)ActivePieces[i].y - (int)avgpiece.y;
                        int nz = (int)ActivePieces[i].z - (int)avgpiece.z;
                        int rx = nx * rot[0, 0] + ny * rot[0, 1] + nz * rot[0, 2];
                        int ry = nx * rot[1, 0] + ny * rot[1, 1] + nz * rot[1, 2];
                        int rz = nx * rot[2, 0] + ny * rot[2, 1] + nz * rot[2, 2]; 
                        Vector3 npp = new Vector3(rx + (int)avgpiece.x, ry + (int)avgpiece.y, rz + (int)avgpiece.z);
                        // Example: a flat three-long piece at (4,9,4), (5,9,4), (6,9,4) in a
                        // 10-high grid has center (5,9,4). Right maps offset (-1,0,0) to (0,1,0),
                        // giving (5,10,4), which is outside the grid, so the turn is refused with
                        // Err.
                        if (PeiceConflict(npp))
                        {
                            conflict = true;
                        }
                    }

                    if (!conflict)
                    {
                        if (MS.sound)
                        {
                            AS.PlayOneShot(Rotate);
                        }
                        // The center is taken once, before the loop, because the loop rewrites
                        // ActivePieces and a center computed partway through would drift.
                        Vector3 avgpiece = GetAvgPeice(ActivePieces);
                        for (int i = 0; i < ActivePieces.Count; i++)
                        {
                            Vector3 ap = ActivePieces[i];
                            int nx = (int)ActivePieces[i].x - (int)avgpiece.x;
                            int ny = (int)ActivePieces[i].y - (int)avgpiece.y;
                            int nz = (int)ActivePieces[i].z - (int)avgpiece.z;
                            int rx = nx * rot[0, 0] + ny * rot[0, 1] + nz * rot[0, 2];
                            int ry = nx * rot[1, 0] + ny * rot[1, 1] + nz * rot[1, 2];
                            int rz = nx * rot[2, 0] + ny * rot[2, 1] + nz * rot[2, 2]; 
                            Vector3 npp = new Vector3(rx + (int)avgpiece.x, ry + (int)avgpiece.y, rz + (int)avgpiece.z);
                            ActivePieces[i] = npp;
                            // As with falling, clearing an old cell can erase a cell that an
                            // earlier element just moved into; the re-marking loop after input
                            // restores it.
                            Grid[(int)ap.x, (int)ap.y, (int)ap.z] = false;
                            Grid[(int)npp.x, (int)npp.y, (int)npp.z] = true;
                        }
                    }
                    else
                    {
                        if (MS.sound)
                        {
                            AS.PlayOneShot(Err);
                        }
                    }
                }
            }
            else
            {
                //Takes input and prepares for peice movement
                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.Keypad6))
                {
                    // Right and Left set x, and Up and Down set z. If both keys of a pair go down
                    // in one frame, the later check wins: Left over Right, Down over Up.
                    movement.x = 1;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.Keypad4))
                {
                    movement.x = -1;
                }

                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Keypad8))
                {
                    movement.z = 1;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Keypad5))
                {
                    movement.z = -1;
                }
                // Each cell is tested at its moved position. Cells of the piece itself do not
                // block, so a piece can slide into its own old cells.
                if (movement != Vector3.zero)
                {
                    bool allowed = true;
                    //For all positions in active peices
                    for (int i = 0; i < ActivePieces.Count; i++)
                    {
                        //Check if the moved position is blocked, if so the move is not made
                        if (PeiceConflict(ActivePieces[i] + movement))
                        {
                            allowed = false;
                        }
                    }
                    //shift all of those by the movement
                    if (allowed)
                    {
                        if (MS.sound)
                        {
                            AS.PlayOneShot(Rotate);
                        }
                        for (int i = 0; i < ActivePieces.Count; i++)
                        {
                            // Same per-cell update as falling, with the same list-order effect on
                            // Grid, which the re-marking loop below corrects.
                            int gx = (int)ActivePieces[i].x;
                            int gy = (int)ActivePieces[i].y;
                            int gz = (int)ActivePieces[i].z;
                            int nx = (int)movement.x + gx;
                            int nz = (int)movement.z + gz;
                            int ny = (int)movement.y + gy;
                            Grid[gx, gy, gz] = false;
                            Grid[nx, ny, nz] = true;
                            ActivePieces[i] = new Vector3(nx, ny, nz);
                        }
                    }
                    else
                    {
                        if (MS.sound)
                        {
                            AS.PlayOneShot(Err);
                        }
                    }
                }
                //Otherwise remains stationary
                movement = Vector3.zero;
            }
            //Activate blocks indicated, active peices already handles clamping
            for (int i = 0; i < ActivePieces.Count; i++)
            {
                // Re-marks every active cell, undoing any that the fall, rotate or move loops
                // cleared because of update order. It must run before DeRenderCycle, or that
                // cell's object would be destroyed this frame.
                Grid[(int)ActivePieces[i].x, (int)ActivePieces[i].y, (int)ActivePieces[i].z] = true;
            }

            //Render Cycle loop
            RenderCycle();
            //DeRender Cycle loop
            DeRenderCycle();

            // The light follows the rounded mean cell of the falling piece.
            lighte.transform.position = GetAvgPeice(ActivePieces);
        }
    }
    /// <summary>
    /// Makes an object for each occupied cell that lacks one. Colors are set only when an object is
    /// made, so an object keeps its color while its cell stays occupied.
    /// </summary>
    void RenderCycle()
    {
        for (int i = 0; i < Grid.GetLength(0); i++)
        {
            for (int j = 0; j < Grid.GetLength(1); j++)
            {
                for (int k = 0; k < Grid.GetLength(2); k++)
                {
                    //Is there a peice in the grid?
                    if (Grid[i, j, k])
                    {
                        //Change rendering depending on setting
                        if (!MS.TMC)
                        {
                            // Objects are made for every occupied cell that has none, so a
                            // landed cell that a row clear moves down into an empty cell is seen.
                            Render(new Vector3(i, j, k), Vector3.zero, activepeicescolor);
                        }else
                        {
                            // Each occupied cell draws a random hue at full saturation and 0.75 to
                            // 1 brightness. The field keeps the last one drawn, which the light
                            // uses next cycle, and only cells getting new objects show the new
                            // color.
                            activepeicescolor = Random.ColorHSV(0f,1f,1f,1f,0.75f,1);
                            Render(new Vector3(i, j, k), Vector3.zero, activepeicescolor);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Destroys the object of each empty cell. Objects never move: a moving piece is shown by
    /// destroying objects at cells it left and making new ones at cells it filled.
    /// </summary>
    void DeRenderCycle()
    {
        for (int i = 0; i < Grid.GetLength(0); i++)
        {
            for (int j = 0; j < Grid.GetLength(1); j++)
            {
                for (int k = 0; k < Grid.GetLength(2); k++)
                {
                    //General case, if not in grid but still rendered, remove it
                    if (!Grid[i, j, k])
                    {
                            DeRender(new Vector3(i, j, k));                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when tpos is outside the grid, or on an occupied cell that is not part of the falling
    /// piece. The bounds test comes first, so the array is only read in range.
    /// </summary>
    bool PeiceConflict(Vector3 tpos)
    {
        bool b = false;
        if (tpos.x < 0 || tpos.y < 0 || tpos.z < 0 ||
            tpos.x > Grid.GetLength(0) - 1 || tpos.y > Grid.GetLength(1) - 1 || tpos.z > Grid.GetLength(2) - 1)
        {
            b = true;
        }else if (Grid[(int)tpos.x, (int)tpos.y, (int)tpos.z])
        {
            // Vector3 equality matches here because all coordinates are whole numbers.
            if (ActivePieces.Contains(tpos))
            {
                
            }else
            {
                b = true;
            }
        }       

        return b;
    }

    void Render(Vector3 gridposition, Vector3 worldoffset, Color color)
    {
        // The name "PeiceAt x,y,z" is the only link between a grid cell and its object. Render,
        // DeRender and this lookup all build the same format, so changing it in one place breaks
        // the others.
        if (GameObject.Find("PeiceAt " + gridposition.x + "," + gridposition.y + "," + gridposition.z))
        {
            return;
        }
        else
        {
            GameObject peice = Instantiate(PeiceOBJ);
            peice.transform.position = new Vector3(gridposition.x + worldoffset.x, gridposition.y + worldoffset.y, gridposition.z + worldoffset.z);
            peice.name = "PeiceAt " + gridposition.x + "," + gridposition.y + "," + gridposition.z;
            peice.GetComponent<MeshRenderer>().material.color = color;
        }

    }
    void Render(Vector3 gridposition, Vector3 worldoffset)
    {
        if (GameObject.Find("PeiceAt " + gridposition.x + "," + gridposition.y + "," + gridposition.z))
        {
            return;
        }
        else
        {
            GameObject peice = Instantiate(PeiceOBJ);
            peice.transform.position = new Vector3(gridposition.x + worldoffset.x, gridposition.y + worldoffset.y, gridposition.z + worldoffset.z);
            peice.name = "PeiceAt " + gridposition.x + "," + gridposition.y + "," + gridposition.z;
        }
       
    }
    void DeRender(Vector3 gridposition)
    {
        // Nothing happens for a cell that has no object.
        if (GameObject.Find("PeiceAt " + gridposition.x + "," + gridposition.y + "," + gridposition.z))
        {
            Destroy(GameObject.Find("PeiceAt " + gridposition.x + "," + gridposition.y + "," + gridposition.z));
        }


    }
    /// <summary>
    /// Returns the mean cell position, rounded per axis to whole numbers; it is used as the
    /// rotation center and the light position. Example: T cells (4,y,4), (5,y,4), (3,y,4), (4,y,5)
    /// sum to x 16 and z 17, means 4 and 4.25, so the center is (4,y,4).
    /// </summary>
    Vector3 GetAvgPeice(List<Vector3> ListOfPeices)
    {
        Vector3 avgposition = Vector3.zero;
        int counter = 0;
        for (int i = 0; i < ListOfPeices.Count; i++)
        {
            if (ListOfPeices[i] != Vector3.zero)
            {
                counter++;
                avgposition.x += ListOfPeices[i].x;
                avgposition.y += ListOfPeices[i].y;
                avgposition.z += ListOfPeices[i].z;
            }
        }
        int ax = Mathf.RoundToInt(avgposition.x / counter);
        int ay = Mathf.RoundToInt(avgposition.y / counter);
        int az = Mathf.RoundToInt(avgposition.z / counter);
        return new Vector3(ax, ay, az);
    }

    /// <summary>
    /// Adds one of five shapes on the top layer around the grid center and sets the piece color.
    /// Shapes reach from x-1 to x+2 and up to z+2, so width and depth need to be at least 5 to keep
    /// later Grid writes in range.
    /// </summary>
    void CreateNewPeice()
    {
        int randomPeice = Random.Range(0, 5);
        // Integer division already rounds down, so width 7 gives x 3 and width 8 gives x 4.
        int x = Mathf.RoundToInt(Grid.GetLength(0) / 2);
        int y = Grid.GetLength(1) - 1;
        int z = Mathf.RoundToInt(Grid.GetLength(2) / 2);
        if(randomPeice == 0)
        {
            //L Peice x==z
            print("New L Peice");
            ActivePieces.Add(new Vector3(x, y, z));
            ActivePieces.Add(new Vector3(x+1, y, z));
            ActivePieces.Add(new Vector3(x, y, z+1));
            activepeicescolor = Color.yellow;
        }
        if (randomPeice == 1)
        {
            //the 3 long peice
            print("New 3 long Peice");
            ActivePieces.Add(new Vector3(x, y, z));
            ActivePieces.Add(new Vector3(x + 1, y, z));
            ActivePieces.Add(new Vector3(x + 2, y, z));
            activepeicescolor = Color.cyan;
        }
        if (randomPeice == 2)
        {
            //T peice
            print("New T Peice");
            ActivePieces.Add(new Vector3(x, y, z));
            ActivePieces.Add(new Vector3(x + 1, y, z));
            ActivePieces.Add(new Vector3(x - 1, y, z));
            ActivePieces.Add(new Vector3(x, y, z + 1));
            activepeicescolor = Color.green;
        }
        if (randomPeice == 3)
        {
            //Square Peice
            print("New Square Peice");
            ActivePieces.Add(new Vector3(x, y, z));
            ActivePieces.Add(new Vector3(x + 1, y, z));
            ActivePieces.Add(new Vector3(x, y, z + 1));
            ActivePieces.Add(new Vector3(x + 1, y, z + 1));
            activepeicescolor = new Color(1,0.25f,0.25f);
        }
        if (randomPeice == 4)
        {
            //L Peice y==z
            print("New L Peice");
            ActivePieces.Add(new Vector3(x, y, z));
            ActivePieces.Add(new Vector3(x + 1, y, z));
            ActivePieces.Add(new Vector3(x + 1, y, z + 1));
            ActivePieces.Add(new Vector3(x + 1, y, z + 2));
            activepeicescolor = new Color(1,.4f,1);
        }

    }
    int[,] SumArray(int[,] a1, int[,] a2)
    {
        int[,] r = new int[3,3];
        for(int i = 0; i < 3; i++)
        {
            for (int k = 0; k < 3; k++)
            {
                r[i,k] = a1[i, k] + a2[i, k];
            }
        }
        return r;
    }

}

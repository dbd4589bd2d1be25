/*
 * Drives the game through Scene as the console program does: it runs 1/60 s frames, holds and
 * releases keys, and clicks controls found in the last frame's drawn list. It then checks the menu
 * state, the Grid and ActivePieces, the static score, the piece objects and the clips played. Menu
 * and Running build the starting points most tests share, and Lay swaps the falling piece for
 * chosen cells.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, through the start's scene, driven by frames, clicks and keys.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The main menu, once the intro is over.
    /// </summary>
    internal static Scene Menu()
    {
        Scene scene = new Scene();
        // Six seconds is 360 frames; the intro test shows the menu drawn from 5.1 s on.
        scene.Wait(6);
        return scene;
    }

    /// <summary>
    /// The game just after its first piece spawned; the next fall step is one second away.
    /// </summary>
    internal static Scene Running()
    {
        Scene scene = Menu();
        // Click's single frame runs every Update before the OnGUI pass that takes the click, so
        // the extra Frame is the first Update after the state turns Running.
        scene.Click("Starttex");
        scene.Frame();
        return scene;
    }

    /// <summary>
    /// Puts the falling piece on these cells in place of the spawned one.
    /// </summary>
    internal static void Lay(Scene scene, params Vector3[] cells)
    {
        // Old cells are cleared first, or the spawned piece would stay in Grid as landed blocks;
        // each cell must lie within 5 by 9 by 5, or the index throws.
        foreach (Vector3 cell in scene.Tetris.ActivePieces)
        {
            scene.Tetris.Grid[(int)cell.x, (int)cell.y, (int)cell.z] = false;
        }
        scene.Tetris.ActivePieces = new List<Vector3>(cells);
        foreach (Vector3 cell in cells)
        {
            scene.Tetris.Grid[(int)cell.x, (int)cell.y, (int)cell.z] = true;
        }
    }

    internal static Vector3 At(float x, float y, float z)
    {
        return new Vector3(x, y, z);
    }

    [Fact]
    public void IntroFadesTheTitleThenDrawsTheMenu()
    {
        Scene scene = new Scene();
        scene.Wait(3);
        // At 3 s the title material's alpha is halfway, checked to three decimals, and nothing is
        // drawn yet.
        Assert.Equal(0.5, scene.Menu.Tetristex.color.a, 3);
        Assert.Empty(GUI.drawn);
        scene.Wait(2.1f);
        Assert.Equal(new[] { "Starttex", "Settingstex" }, GUI.drawn.Select(control => control.texture));
    }

    [Fact]
    public void MainMenuStartsTheGameAndEscapeQuits()
    {
        Scene scene = Menu();
        Input.Hold(KeyCode.RightArrow);
        scene.Wait(0.5f);
        Input.Release(KeyCode.RightArrow);
        // A held arrow turns the view in the menu too; Start puts the pivot and View.y back to
        // zero.
        Assert.NotEqual(0, scene.View.y);
        scene.Click("Starttex");
        Assert.Equal("Running", scene.Menu.State);
        Assert.Equal(Vector3.zero, scene.Pivot.transform.eulerAngles);
        Assert.Equal(0, scene.View.y);

        // A new Scene clears PlayerLoop.quit in Load, so only this Escape can set it.
        scene = Menu();
        scene.Press(KeyCode.Escape);
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void SettingsToggleSoundTmcAndYLockThenExitToTheMenu()
    {
        Scene scene = Menu();
        scene.Click("Settingstex");
        Assert.Equal("Settings", scene.Menu.State);
        Assert.False(scene.View.ylock);
        // Each click runs one frame and finds its control in the frame before; sound starts off,
        // so its toggle is clicked as Soundofftex and is then drawn as Soundontex.
        scene.Click("Soundofftex");
        scene.Click("TMCModetex");
        scene.Click("Ylock");
        Assert.True(scene.Menu.sound);
        Assert.True(scene.Menu.TMC);
        Assert.True(scene.Menu.locky);
        Assert.Contains(GUI.drawn, control => control.texture == "Soundontex" && control.value == true);
        scene.Frame();
        Assert.True(scene.View.ylock);
        scene.Click("Exittex");
        Assert.Equal("Menu", scene.Menu.State);
    }

    [Fact]
    public void PieceSpawnsOnTopAndFallsALayerACycleSoonerWithSpaceHeld()
    {
        Scene scene = Running();
        List<Vector3> spawned = scene.Tetris.ActivePieces.ToList();
        Assert.NotEmpty(spawned);
        // The top layer is height minus one: 8 for the height of 9.
        Assert.All(spawned, cell => Assert.Equal(8, cell.y));
        // 0.9 s is 54 frames and 0.1 s six more: no step by frame 54, one by frame 60, matching
        // tetriscycledelay 1.
        scene.Wait(0.9f);
        Assert.Equal(spawned, scene.Tetris.ActivePieces);
        scene.Wait(0.1f);
        Assert.Equal(spawned.Select(cell => cell + At(0, -1, 0)), scene.Tetris.ActivePieces);
        // With Space held, 9 more frames already bring the next step.
        Input.Hold(KeyCode.Space);
        scene.Wait(0.15f);
        Assert.Equal(spawned.Select(cell => cell + At(0, -2, 0)), scene.Tetris.ActivePieces);
    }

    [Fact]
    public void ArrowMovesThePieceUnlessAWallOrALandedBlockIsInTheWay()
    {
        Scene scene = Running();
        // Right moves along +x; x 4 is the last column of width 5, so the second press is blocked.
        // Up moves along +z, here onto the block at 4,4,3.
        Lay(scene, At(3, 4, 1), At(3, 4, 2));
        scene.Press(KeyCode.RightArrow);
        Vector3[] moved = { At(4, 4, 1), At(4, 4, 2) };
        Assert.Equal(moved, scene.Tetris.ActivePieces);
        Assert.True(scene.Tetris.Grid[4, 4, 1]);
        Assert.False(scene.Tetris.Grid[3, 4, 1]);
        scene.Press(KeyCode.RightArrow);
        Assert.Equal(moved, scene.Tetris.ActivePieces);
        scene.Tetris.Grid[4, 4, 3] = true;
        scene.Press(KeyCode.UpArrow);
        Assert.Equal(moved, scene.Tetris.ActivePieces);
    }

    [Fact]
    public void ShiftZTurnsThePieceAboutItsCentreUnlessAnyCellIsBlocked()
    {
        Scene scene = Running();
        // Shift stays held, so each Press(Z) is Shift+Z; the line along x turns about its middle
        // cell 2,4,2 into a line along z.
        Input.Hold(KeyCode.LeftShift);
        Lay(scene, At(1, 4, 2), At(2, 4, 2), At(3, 4, 2));
        scene.Press(KeyCode.Z);
        Assert.Equal(new[] { At(2, 4, 1), At(2, 4, 2), At(2, 4, 3) }, scene.Tetris.ActivePieces);
        Assert.False(scene.Tetris.Grid[1, 4, 2]);

        Vector3[] atTheWall = { At(1, 4, 0), At(2, 4, 0), At(3, 4, 0) };
        // Turning at z 0 would need z -1, outside the grid.
        Lay(scene, atTheWall);
        scene.Press(KeyCode.Z);
        Assert.Equal(atTheWall, scene.Tetris.ActivePieces);

        Vector3[] besideABlock = { At(1, 4, 2), At(2, 4, 2), At(3, 4, 2) };
        Lay(scene, besideABlock);
        scene.Tetris.Grid[2, 4, 3] = true;
        scene.Press(KeyCode.Z);
        Assert.Equal(besideABlock, scene.Tetris.ActivePieces);
        Assert.True(scene.Tetris.Grid[1, 4, 2]);
    }

    [Fact]
    public void LandingScoresItsCellsClearsFullRowsAlongXAndZAndDropsWhatStandsAbove()
    {
        Scene scene = Running();
        bool[,,] grid = scene.Tetris.Grid;
        // Row along x at y 0, z 0: x 0 to 2 set here, 3 and 4 from the piece. Row along z at x 4:
        // z 1 to 4 set here, z 0 from the piece.
        for (int i = 0; i < 3; i++)
        {
            grid[i, 0, 0] = true;
        }
        for (int i = 1; i < 5; i++)
        {
            grid[4, 0, i] = true;
        }
        grid[0, 1, 0] = true;
        grid[1, 0, 3] = true;
        // A block over a gap, which the clear below moves down into the empty cell.
        grid[2, 2, 0] = true;
        int score = TetrisScript.score;
        Lay(scene, At(3, 0, 0), At(4, 0, 0));
        scene.Wait(1);
        // Two cells landed, and the two rows hold nine cells, the corner counted once.
        Assert.Equal(score + 2 + 9, TetrisScript.score);
        // Blocks fall one layer for the cleared layer: 0,1,0 reaches the floor, but 2,2,0 stops at
        // 2,1,0, leaving 2,0,0 empty; 1,0,3 is in no full row and stays.
        Assert.True(grid[0, 0, 0]);
        Assert.False(grid[0, 1, 0]);
        Assert.False(grid[4, 0, 0] || grid[4, 0, 2] || grid[2, 0, 0]);
        Assert.True(grid[1, 0, 3]);
        Assert.True(grid[2, 1, 0] && !grid[2, 2, 0]);
        Assert.Contains("PeiceAt 2,1,0", scene.Pieces());
        Assert.DoesNotContain("PeiceAt 2,2,0", scene.Pieces());
        Assert.NotEmpty(scene.Tetris.ActivePieces);
        Assert.All(scene.Tetris.ActivePieces, cell => Assert.Equal(8, cell.y));
    }

    [Fact]
    public void ABlockOnTheTopLayerWhenAPieceIsDueEndsTheGameAndExitResets()
    {
        Scene scene = Running();
        // The floor piece lands at the next step while 1,8,1 blocks the top layer, so no new piece
        // spawns.
        Lay(scene, At(2, 0, 2));
        scene.Tetris.Grid[1, 8, 1] = true;
        scene.Wait(1);
        Assert.Equal("Game Over", scene.Menu.State);
        Assert.Empty(scene.Tetris.ActivePieces);
        // Exit passes through Reset for one frame before the menu.
        scene.Click("Exittex");
        Assert.Equal("Reset", scene.Menu.State);
        scene.Frame();
        Assert.Equal("Menu", scene.Menu.State);
    }

    [Fact]
    public void EscapePausesAndResumesAndExitResetsToTheMenu()
    {
        Scene scene = Running();
        TetrisScript.score = 42;
        scene.Press(KeyCode.Escape);
        Assert.Equal("Paused", scene.Menu.State);
        Assert.Contains(GUI.drawn, control => control.text == "42");
        scene.Press(KeyCode.Escape);
        Assert.Equal("Running", scene.Menu.State);
        // Paused again; Exit from the pause, plus one frame, leaves no piece objects, active cells
        // or Grid blocks.
        scene.Press(KeyCode.Escape);
        scene.Tetris.Grid[0, 0, 0] = true;
        scene.Frame();
        Assert.NotEmpty(scene.Pieces());
        scene.Click("Exittex");
        scene.Frame();
        Assert.Equal("Menu", scene.Menu.State);
        Assert.Empty(scene.Pieces());
        Assert.Empty(scene.Tetris.ActivePieces);
        Assert.DoesNotContain(true, scene.Tetris.Grid.Cast<bool>());
    }

    [Fact]
    public void HeldArrowsTurnTheViewWhileRunningAndYLockStopsTheTilt()
    {
        Scene scene = Running();
        Input.Hold(KeyCode.RightArrow);
        Input.Hold(KeyCode.UpArrow);
        scene.Wait(0.5f);
        // 30 frames with Right held bring the yaw to 1.5 degrees; Up tilts x, and with locky on,
        // six frames bring it back to 0.
        Assert.Equal(1.5, scene.Pivot.transform.eulerAngles.y, 3);
        Assert.NotEqual(0, scene.Pivot.transform.eulerAngles.x);
        scene.Menu.locky = true;
        scene.Wait(0.1f);
        Assert.Equal(0, scene.Pivot.transform.eulerAngles.x);
    }

    [Fact]
    public void PieceObjectsLightFloorMarkersAndOutlineFollowTheBoard()
    {
        Scene scene = Running();
        TetrisScript tetris = scene.Tetris;
        Lay(scene, At(1, 4, 1), At(2, 4, 1), At(3, 4, 1));
        scene.Frame();
        Assert.Contains("PeiceAt 1,4,1", scene.Pieces());
        // After the step the objects follow the cells one layer down in the piece colour, and the
        // light sits at 2,3,1, the mean of the three cells.
        scene.Wait(1);
        Assert.Equal(new[] { "PeiceAt 1,3,1", "PeiceAt 2,3,1", "PeiceAt 3,3,1" }, scene.Pieces().OrderBy(name => name));
        Assert.All(scene.Pieces(), name => Assert.Equal(tetris.activepeicescolor, GameObject.Find(name).GetComponent<MeshRenderer>().material.color));
        Assert.Equal(At(3, 3, 1), GameObject.Find("PeiceAt 3,3,1").transform.position);
        Assert.Equal(tetris.activepeicescolor, tetris.lighte.GetComponent<Light>().color);
        Assert.Equal(At(2, 3, 1), tetris.lighte.transform.position);

        // Expected for the 5 by 9 by 5 board set in Scene; 2 is the middle of x and z, which run 0
        // to 4.
        Assert.Equal(At(2, -.44f, 2), tetris.floore.transform.position);
        Assert.Equal(At(.5f, 1, .5f), tetris.floore.transform.localScale);
        Assert.Equal(At(2, 5, 2), tetris.Rotpos.transform.position);
        Assert.Equal(At(2, 12, 2), tetris.Shoot.transform.position);
        Assert.Equal(At(250, 270, 250), tetris.Shoot.transform.localScale);
        // The outline runs along the box's edges: each segment changes one coordinate at most.
        for (int i = 1; i < tetris.Box.positionCount; i++)
        {
            Vector3 from = tetris.Box.GetPosition(i - 1);
            Vector3 to = tetris.Box.GetPosition(i);
            // Counts how many of x, y and z differ between the segment's two ends.
            Assert.True((from.x != to.x ? 1 : 0) + (from.y != to.y ? 1 : 0) + (from.z != to.z ? 1 : 0) <= 1, $"segment {i - 1} to {i}");
        }
    }

    [Fact]
    public void WithSoundOnAStepTicksAndALandingLandsAndWithSoundOffNothingPlays()
    {
        Scene scene = Running();
        List<AudioClip> played = scene.Tetris.AS.played;
        scene.Menu.sound = true;
        Lay(scene, At(2, 0, 2));
        scene.Wait(1);
        // Within one step the landing plays Land before Tick; with sound off, another second plays
        // nothing.
        Assert.Equal(new[] { "Land", "Tick" }, played.Select(clip => clip.name));
        scene.Menu.sound = false;
        played.Clear();
        scene.Wait(1);
        Assert.Empty(played);
    }

    [Fact]
    public void CursorIsLockedWhileRunningAndFreeInTheMenuAndWhenPaused()
    {
        Scene scene = Menu();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        scene.Click("Starttex");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        scene.Press(KeyCode.Escape);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }
}

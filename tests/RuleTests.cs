/*
 * Exercises board rules in a running scene. Each test seeds the grid, hands two cells to Lay,
 * advances with Wait or Press, then checks the grid, the active cells or the static score.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>
/// The rules of the board that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void TwoFullLayersClearInOneStep()
    {
        Scene scene = Running();
        bool[,,] grid = scene.Tetris.Grid;
        // Fills layers y=0 and y=1 across all 25 cells of the 5 by 5 layer, so both count as full.
        for (int x = 0; x < 5; x++)
        {
            for (int z = 0; z < 5; z++)
            {
                grid[x, 0, z] = grid[x, 1, z] = true;
            }
        }
        // This lone block above the full layers should drop two rows to y=0.
        grid[0, 2, 0] = true;
        int score = TetrisScript.score;
        Lay(scene, At(2, 1, 2), At(2, 0, 2));
        scene.Wait(1);
        Assert.Equal(score + 2 + 50, TetrisScript.score);
        Assert.True(grid[0, 0, 0]);
        // Of all 200 cells in 8 layers, only the dropped block remains.
        Assert.Equal(1, Enumerable.Range(0, 8).Sum(y => Enumerable.Range(0, 25).Count(i => grid[i / 5, y, i % 5])));
    }

    [Fact]
    public void APieceMovesAlongItsOwnLength()
    {
        Scene scene = Running();
        Lay(scene, At(1, 4, 1), At(2, 4, 1));
        // One press shifts both cells by +1 in x, from 1,2 to 2,3.
        scene.Press(KeyCode.RightArrow);
        Assert.Equal(new[] { At(2, 4, 1), At(3, 4, 1) }, scene.Tetris.ActivePieces);
        Assert.True(scene.Tetris.Grid[2, 4, 1] && scene.Tetris.Grid[3, 4, 1]);
        Assert.False(scene.Tetris.Grid[1, 4, 1]);
    }

    [Fact]
    public void AnUprightPieceFallsOverItsOwnCellAndStopsOnALandedBlock()
    {
        Scene scene = Running();
        scene.Tetris.Grid[2, 2, 2] = true;
        Lay(scene, At(2, 5, 2), At(2, 4, 2));
        scene.Wait(1);
        Assert.Equal(new[] { At(2, 4, 2), At(2, 3, 2) }, scene.Tetris.ActivePieces);
        // The block at y=2 sits under the lower cell at y=3, so the piece lands. A new pair then
        // appears at y=8.
        scene.Wait(1);
        Assert.True(scene.Tetris.Grid[2, 4, 2] && scene.Tetris.Grid[2, 3, 2]);
        Assert.All(scene.Tetris.ActivePieces, cell => Assert.Equal(8, cell.y));
    }
}

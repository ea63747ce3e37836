/*
 * Tests the Unblock mini-game on boards built from in-memory resources. Block registers a sized
 * block prefab with an animator child under the blocks resource path. Level registers a level
 * whose cells are 100 units. Slide drags a named block clone and returns its anchored position, so
 * each check reads where the block settled. The first test plays two levels through
 * UnblockLevelManager with a timer and follows the result into potion making. The second loads a
 * level straight into a board to check that blocks stop at taken cells.
 */
using MiniGameUnblock;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnblockTests : EngineTest
{
    static void Block(string name, float w, float h)
    {
        // The RectTransform lets sizeDelta carry the block's size, so with unit size 100 a width
        // of 200 and height of 100 spans two cells across and one down.
        GameObject block = Prefab(name, typeof(RectTransform));
        block.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        Make(block, "AnimationHolder", typeof(Animator));
        // Registered under its own name, which levels reference through prefabName.
        EngineHost.Resource("MiniGameUnblock/UnblockBlocks/" + name, block);
    }

    // A 4x4 board: the main block at (0,1), a tall block at (3,0) covering the exit cell (3,1).
    static void Level(string name, float scale)
    {
        var level = ScriptableObject.CreateInstance<UnblockLevelData>();
        level.unitSize = 100;
        level.boardSize = new Vector2Int(4, 4);
        level.boardScale = new Vector2(scale, scale);
        // The main block's origin must reach this cell to solve the board; the test solves it when
        // the block settles at anchored position (200,100), column 2, row 1.
        level.exitCoords = new Vector2Int(2, 1);
        level.exitPosition = CurrentExitPosition.Right;
        // One entry per cell, boardSize.x times boardSize.y, so 16 here, all free.
        level.takenPositions = new bool[16];
        level.blocksOnBoard.Add(new BlockOnBoard { prefabName = "MainBlock", onBoardPosition = new Vector2(0, 100) });
        level.blocksOnBoard.Add(new BlockOnBoard { prefabName = "Tall", onBoardPosition = new Vector2(300, 0) });
        EngineHost.Resource("MiniGameUnblock/UnblockLevels/" + name, level);
    }

    // Drags a block by (dx, dy) board units; screen points are world points. The block follows
    // from the first of 20 drag steps, so it lags the pointer by a twentieth.
    static Vector2 Slide(UnblockBoard board, string block, float dx, float dy)
    {
        Transform t = board.transform.Find(block + "(Clone)");
        Vector2 from = t.position;
        // Multiplying by lossyScale.x turns board units into world distance, so the same call
        // works on level B's half-scale board.
        EngineHost.Drag(t.gameObject, from, from + new Vector2(dx, dy) * board.transform.lossyScale.x, 20);
        return ((RectTransform)t).anchoredPosition;
    }

    [Fact]
    public void BoardsAreSolvedBySlidingOrTimedOutThenPotionMakingIsAsked()
    {
        // The recipe's third ingredient provides the task items: its first task appears on the
        // main block in the first level and its second in the next. Index 2 matches
        // lastMiniGamePlayed at the end.
        PotionRecipe recipe = Recipe("Potion", 2);
        GlobalVariables.selectedPotionRecipe = recipe;
        Block("MainBlock", 200, 100);
        Block("Tall", 100, 200);
        EngineHost.Resource("MiniGameUnblock/ExitMarker", Prefab("ExitMarker", typeof(RectTransform)));
        Level("A", 1);
        Level("B", 0.5f);
        GameObject item = Prefab("Item", typeof(RectTransform));
        Make(item, "Frame/Icon", typeof(Image));
        UnblockLevelManager manager = null;
        ParticleSystem sparks = null;
        MenuManager menu = null;
        EngineHost.OpenScene("Unblock", () =>
        {
            sparks = Make<ParticleSystem>("Canvas/BG/AnimationHolder/SparksArrival");
            Make("Canvas/Holder", typeof(RectTransform));
            var board = Make("Canvas/Holder/Board", typeof(RectTransform), typeof(UnblockBoard)).GetComponent<UnblockBoard>();
            menu = Canvas();
            Make("Canvas", typeof(Canvas));
            manager = Make<UnblockLevelManager>("Manager");
            // Two levels with a 5 s timer; the second level is left unsolved so that the timer
            // ends the game.
            manager.levelsToPlay = 2;
            manager.timer = 5;
            manager.board = board;
            manager.timerText = Make<Text>("Canvas/Timer");
            manager.recipeItemPrefab = item;
        });
        EngineHost.Frame();
        UnblockBoard b = manager.board;
        float firstScale = b.transform.lossyScale.x;
        Assert.Equal(recipe.ingredients[2].miniGameTasks[0].taskItem, b.MainBlock.GetComponentInChildren<Image>().sprite);

        // Only along its axis, and only up to the tall block.
        Assert.Equal(new Vector2(100, 100), Slide(b, "MainBlock", 300, 80));
        // Snaps to the nearest cell.
        Assert.Equal(new Vector2(300, 200), Slide(b, "Tall", 0, 160));
        // The main block stopped at column 1 because the tall block covered (3,1). Once the tall
        // block snaps to rows 2 and 3, a 60-unit push carries the main block to column 2, the exit
        // cell, completing the first task and playing Exit_Right.
        Assert.Equal(new Vector2(200, 100), Slide(b, "MainBlock", 60, 0));
        Assert.True(recipe.ingredients[2].miniGameTasks[0].completed);
        Assert.True(Playing(b.MainBlock.GetComponentInChildren<Animator>(), "Exit_Right"));

        // The next level is expected one second after the exit: no sparks at 0.9 s, sparks at 1.0
        // s, and the board rescaled for level B.
        EngineHost.Run(0.9f);
        Assert.False(sparks.isPlaying);
        EngineHost.Run(0.1f);
        Assert.True(sparks.isPlaying);
        Assert.NotEqual(firstScale, b.transform.lossyScale.x);
        Assert.Equal(recipe.ingredients[2].miniGameTasks[1].taskItem, b.MainBlock.GetComponentInChildren<Image>().sprite);

        EngineHost.Run(5.4f);
        Assert.Equal("1", manager.timerText.text);
        // No result is recorded until the timer runs out; 0.1 s later the unsolved task stays
        // incomplete and the game records index 2 and asks for potion making.
        Assert.Equal(-1, GlobalVariables.lastMiniGamePlayed);
        EngineHost.Run(0.1f);
        Assert.False(recipe.ingredients[2].miniGameTasks[1].completed);
        Assert.True(recipe.ingredients[2].miniGamePlayed);
        Assert.Equal(2, GlobalVariables.lastMiniGamePlayed);
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
        Assert.True(Playing(TransitionOf(menu), "TransitionShow"));
    }

    // A 5x3 board: a 2x2 block at (0,0), a small block at (3,1), cell (0,2) taken in the level data.
    [Fact]
    public void BlocksStopAtEveryTakenCellBesideTheirWholeSideOnANonSquareBoard()
    {
        Block("Square", 200, 200);
        Block("Small", 100, 100);
        EngineHost.Resource("MiniGameUnblock/ExitMarker", Prefab("ExitMarker", typeof(RectTransform)));
        var level = ScriptableObject.CreateInstance<UnblockLevelData>();
        level.unitSize = 100;
        level.boardSize = new Vector2Int(5, 3);
        level.boardScale = Vector2.one;
        level.takenPositions = new bool[15];
        // Indexed as y * 5 + x on this 5-wide board, index 10 is 2 * 5 + 0, the cell (0,2).
        level.takenPositions[10] = true;
        level.blocksOnBoard.Add(new BlockOnBoard { prefabName = "Square", onBoardPosition = Vector2.zero });
        level.blocksOnBoard.Add(new BlockOnBoard { prefabName = "Small", onBoardPosition = new Vector2(300, 100) });
        UnblockBoard board = null;
        EngineHost.OpenScene("Unblock", () =>
        {
            Make("Canvas", typeof(Canvas));
            Make("Canvas/Holder", typeof(RectTransform));
            board = Make("Canvas/Holder/Board", typeof(RectTransform), typeof(UnblockBoard)).GetComponent<UnblockBoard>();
        });
        // The level is loaded straight into the board with no manager, and one frame lets the
        // blocks appear.
        board.LoadLevel(level);
        EngineHost.Frame();
        // Moving up one row would put the square over (0,2) with only its left column, yet it
        // stays at the origin. Moving right by three stops at x 100, because column 2 would put
        // its right side on the small block at (3,1).
        Assert.Equal(Vector2.zero, Slide(board, "Square", 0, 100));
        Assert.Equal(new Vector2(100, 0), Slide(board, "Square", 300, 0));
    }
}

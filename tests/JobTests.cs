using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;
using Xunit;
using static Game;

/// <summary>
/// One test a job of shared/JOBS.md, in its order.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartKeepsOneGameManagerRegistersTheLevelAndFocusesTheFirstCharacter()
    {
        Start();
        var manager = GameManager.instance;
        // The manager taken before the restart is compared by reference afterwards, so a restart
        // must reuse it rather than make a second one.
        Play("restart");
        Assert.Same(manager, GameManager.instance);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Same(Find<LevelManager>(), manager.currentLevel);
        var bridge = Find<Bridge>();
        Assert.True(bridge.currentlyControlled);
        Assert.NotNull(bridge.GetComponentInChildren<CharacterSelectorPointer>());
        Assert.Equal(100, bridge.GetComponentInChildren<CinemachineVirtualCamera>().Priority);
    }

    [Fact]
    public void AMovePressMovesOneWalkableCellFacingIt()
    {
        Start();
        var bridge = Find<Bridge>();
        // Starting at (0, 1), right moves Bridge one cell to (1, 1) and turns its forward to (1,
        // 0). The walk clip, its particles and the step sound must all appear in the log.
        Play("right");
        Assert.Equal(new Vector2Int(1, 1), bridge.movementController.currentGridLocation);
        Assert.Equal(new Vector2Int(1, 0), bridge.rotationController.forward);
        Assert.True(Logged("Bridge animates Walk") && Logged("WalkParticles particles") && Logged("Sound event:/Step"));
        // From (1, 1), up leaves the cell unchanged and only turns Bridge to face (0, 1), so a
        // move that is not taken still rotates.
        Play("up");
        Assert.Equal(new Vector2Int(1, 1), bridge.movementController.currentGridLocation);
        Assert.Equal(new Vector2Int(0, 1), bridge.rotationController.forward);

        // The cell (0, 1) is one left of (1, 1). Only the horizontal part of the diagonal (-1, 1)
        // counts, and the later (1, 0) press does not replace that destination.
        Program.Press("<Gamepad>/leftStick", new Vector2(-1, 1));
        Program.Press("<Gamepad>/leftStick", new Vector2(1, 0));
        Assert.Equal(new Vector2Int(0, 1), bridge.movementController.desiredGridLocation);
    }

    [Fact]
    public void SwapWrapsAtBothEndsAndAClickSelects()
    {
        Start();
        var bridge = Find<Bridge>();
        // With Bridge focused at the start, swapping left wraps to EmptyVariant, and the camera of
        // the character left behind drops back to 10.
        Play("swapleft");
        Assert.True(Find<EmptyVariant>().currentlyControlled);
        Assert.False(bridge.currentlyControlled);
        Assert.Equal(10, bridge.GetComponentInChildren<CinemachineVirtualCamera>().Priority);
        // Swapping right from EmptyVariant wraps back to Bridge.
        Play("swapright");
        Assert.True(bridge.currentlyControlled);
        // A click picks PineCone directly. The selector pointer is moved, not copied: the scene
        // still holds exactly one, now under PineCone.
        Play("click 2 1");
        var pineCone = Find<PineCone>();
        Assert.True(pineCone.currentlyControlled);
        Assert.Single(Object.FindObjectsOfType<CharacterSelectorPointer>());
        Assert.NotNull(pineCone.GetComponentInChildren<CharacterSelectorPointer>());
    }

    [Fact]
    public void BridgeLaysAPlankOnceFacingTheGapThenControlPassesOn()
    {
        Start();
        var bridge = Find<Bridge>();
        // At the start Bridge cannot activate; turning up faces the gap at (0, 2).
        Play("activate, up");
        // After this call the next activate still leaves activated false, and only the one after
        // it lays the plank that turns (0, 2) into floor.
        bridge.PlayJumpAnimation();
        Play("activate");
        Assert.False(bridge.activated);
        Play("activate");
        Assert.True(bridge.activated);
        Assert.True(Logged("Sound event:/Cop1") && Logged("Sound event:/Cop2"));
        Assert.True(World.IsGridLocationFloor(new Vector2Int(0, 2)));
        // A second later control passes on to Mushroom, and a used Bridge can no longer be
        // selected, so swaps skip it.
        Play("wait 1");
        Assert.True(Find<Mushroom>().currentlyControlled);
        Assert.False(bridge.CanBeSelected());
    }

    [Fact]
    public void PineConeLeavesTheCrumblingFloorAndSmashesTheRockAhead()
    {
        // With two rows the second row is y = 0, so the rock R sits at (1, 0). Moving right and
        // then pressing down leaves PineCone facing it, and activate clears it, making (1, 0)
        // walkable.
        Start("P~", ".R");
        Play("right, down, activate");
        Assert.True(Find<PineCone>().activated);
        Assert.True(Logged("FallTrigger animates Left") && Logged("Smoke particles") && Logged("Sound event:/Earth"));
        Assert.Null(Find<Rock>());
        Assert.True(World.IsGridLocationWalkable(new Vector2Int(1, 0)));
    }

    [Fact]
    public void ACharacterLaunchedIntoAGapFallsDiesAndIsDestroyed()
    {
        Start();
        // By the end of these commands PineCone has been destroyed, the falling sound is logged
        // and control has moved on to Chestnut.
        Play("swapright, activate, wait 1, left, wait 3");
        Assert.Null(Find<PineCone>());
        Assert.True(Logged("Sound event:/Falling"));
        Assert.True(Find<Chestnut>().currentlyControlled);

        // Chestnut's end is started by hand: a DestroyEvent is played on the object holding its
        // FallAnimation. A bare object carrying DestroyIfFallingDown is placed at y = -51, and
        // both must be gone three seconds later.
        Find<Chestnut>().GetComponentInChildren<FallAnimation>().gameObject.AddComponent<DestroyEvent>().Play();
        var piece = new GameObject("Piece");
        piece.AddComponent<DestroyIfFallingDown>();
        piece.transform.position = new Vector3(0, -51, 0);
        Play("wait 3");
        Assert.Null(Find<Chestnut>());
        // This uses Object's == operator, which counts a destroyed object as null. Assert.Null
        // would test the reference, which is still set.
        Assert.True(piece == null);
    }

    [Fact]
    public void CrumblingFloorGoesOnceItsCharacterLeaves()
    {
        // Seeding before Start makes the game's Random.Range draws the same on every run, so the
        // logged clips repeat.
        Random.InitState(1);
        Start();
        // After these moves the crumbling cell (2, 0) has begun its Over clip with dust, yet it is
        // still floor. One more step and a second's wait bring the earth sound and leave it empty.
        Play("swapleft, swapleft, down, left");
        Assert.True(Logged("FallTrigger animates Over") && Logged("Dust particles"));
        Assert.True(World.IsGridLocationFloor(new Vector2Int(2, 0)));
        Play("left, wait 1");
        Assert.True(Logged("Sound event:/Earth"));
        Assert.True(World.IsGridLocationEmpty(new Vector2Int(2, 0)));
        // Thirty seconds later the trigger has returned to its Idle clip.
        Play("wait 30");
        Assert.True(Logged("FallTrigger animates Idle"));
    }

    [Fact]
    public void TheWalkthroughEndsLevelZeroSavesItAndStopsAfterTheLastLevel()
    {
        Start();
        // These commands solve level 0. Afterwards build index 1 is active, the completion sound
        // has played and lastSolvedLevel is 1.
        Play("up, activate, wait 1, swapright, left, left, up, up, right, right, up, right, activate, wait 1, "
            + "swapleft, activate, wait 1, down, left, left, up, right, right, right");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Logged("Sound event:/NivelCompleted"));
        Assert.Equal(1, GameManager.instance.lastSolvedLevel);
        // By the end exactly two failed loads of scene 2 are logged, and build index 1 stays
        // active instead of moving past the last level.
        Play("right, right");
        GameManager.instance.NextLevel(true);
        Assert.Equal(2, Engine.log.Count(line => line.StartsWith("Warning: Error loading scene 2.")));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RestartReloadsTheLevel()
    {
        Start();
        // After one step right, restart puts Bridge back on its starting cell (0, 1).
        Play("right, restart");
        Assert.Equal(new Vector2Int(0, 1), Find<Bridge>().movementController.currentGridLocation);
    }

    [Fact]
    public void PauseStopsMovesSwapsAndAbilities()
    {
        Start();
        // Up alone keeps Bridge on (0, 1). Once paused, the move, the swap and the ability are all
        // ignored: Bridge stays controlled, unactivated and where it was.
        Play("up, pause, right, swapright, activate");
        var bridge = Find<Bridge>();
        Assert.True(GameManager.instance.currentLevel.isPaused);
        Assert.True(bridge.currentlyControlled);
        Assert.False(bridge.activated);
        Assert.Equal(new Vector2Int(0, 1), bridge.movementController.currentGridLocation);
        // A second pause resumes play, and right then moves Bridge to (1, 1).
        Play("pause, right");
        Assert.Equal(new Vector2Int(1, 1), bridge.movementController.currentGridLocation);
    }

    [Fact]
    public void LastSolvedLevelDefaultsToTheActiveLevelAndOnlyRises()
    {
        Start();
        // A saved 2 is above the active level 0, and NextLevel must not lower it. The Load default
        // of -1 would show if nothing had been saved.
        SaveDataManager.Save(2, "lastSolvedLevel", null, null);
        GameManager.instance.NextLevel(true);
        Assert.Equal(2, SaveDataManager.Load("lastSolvedLevel", -1, null, null, true));

        // Start gives a fresh save folder, so nothing is saved. After loading scene 1 and one
        // short wait, lastSolvedLevel takes the active index, 1.
        Start();
        GameManager.instance.LoadScene(1, false);
        Play("wait 0.1");
        Assert.Equal(1, GameManager.instance.lastSolvedLevel);
        // Setting 2 and then 0 leaves 2 saved, because a lower value never overwrites a higher
        // one.
        GameManager.instance.lastSolvedLevel = 2;
        GameManager.instance.lastSolvedLevel = 0;
        Assert.Equal(2, SaveDataManager.Load("lastSolvedLevel", -1, null, null, true));
    }

    [Fact]
    public void DecorationsGoOnSolidFloorAtPlayStartAndFromTheEditorMenu()
    {
        Random.InitState(1);
        Start();
        // Child 0 of the Decorator holds the placed decorations. Each one's position, rounded to
        // ints with y dropped, gives a grid cell that must be floor and not crumbling.
        Transform decorations = Find<Decorator>().transform.GetChild(0);
        Assert.NotEqual(0, decorations.childCount);
        foreach (Transform decoration in decorations)
        {
            Vector2Int cell = decoration.position.ToVectorInt().ToVector2IntWithoutY();
            Assert.True(World.IsGridLocationFloor(cell) && !World.IsGridLocationFallingFloor(cell, out _));
        }

        // Here level 0's map is built in editor mode, so no play start runs. The probability is
        // then forced to 1 and the menu method is called twice.
        Engine.Reset();
        Levels.Build(Levels.maps[0], true);
        var decorator = Find<Decorator>();
        Levels.Set(decorator, "probabilityOfAppearance", 1f);
        Call(decorator, "GenerateDecoration");
        Call(decorator, "GenerateDecoration");
        // The count after two calls is fixed at 15 * 4. It depends on level 0's map and on whether
        // a second call adds to the first or replaces it.
        Assert.Equal(15 * 4, decorator.transform.GetChild(0).childCount);
    }

    [Fact]
    public void InventoryHoldsTheFirstItemItMeets()
    {
        // EmptyVariant stands above two items in one column. Two steps down cross both, but only
        // the first is taken: it is parented to EmptyVariant at half scale, while the second keeps
        // no parent.
        Start("V", "I", "I");
        Play("down, down");
        var items = Object.FindObjectsOfType<Item>();
        Assert.Same(Find<EmptyVariant>().transform, items[0].transform.parent);
        Assert.Equal(Vector3.one * 0.5f, items[0].transform.localScale);
        Assert.Null(items[1].transform.parent);
    }

    [Fact]
    public void ALizardIgnoresItsAbilityNeverFallsCrumblesNothingAndShrinks()
    {
        // Bridge starts beside a crumbling cell. As a lizard its activate does nothing, and
        // stepping onto that cell must not start the Over clip.
        Start("B~", "..", "#.");
        var bridge = Find<Bridge>();
        bridge.lizard = true;
        Play("activate, right");
        Assert.False(bridge.activated);
        Assert.False(Logged("FallTrigger animates Over"));
        // The shrink shows on the object holding FallAnimation, whose x scale drops below 0.5.
        Assert.True(bridge.GetComponentInChildren<FallAnimation>().transform.localScale.x < 0.5f);
        // Bridge is sent straight to (1, 1), which is the middle row of three. After two seconds
        // its movement must be unlocked and it must not be dead.
        bridge.movementController.SetNewDestination(new Vector2Int(1, 1));
        Play("wait 2");
        Assert.False(bridge.movementController.lockMovement || bridge.dead);
    }

    [Fact]
    public void InputTurnsActionsIntoPressedDownAndAxes()
    {
        Start();
        var input = GameManager.instance.inputController;
        // Each entry ties a bound control to the input controller's down and pressed queries for
        // one action.
        var buttons = new (string control, System.Func<bool> down, System.Func<bool> pressed)[]
        {
            ("<Keyboard>/escape", input.GetPauseDown, input.GetPausePressed),
            ("<Keyboard>/space", input.GetActivateDown, input.GetActivatePressed),
            ("<Keyboard>/q", input.GetSwapLeftDown, input.GetSwapLeftPressed),
            ("<Keyboard>/e", input.GetSwapRightDown, input.GetSwapRightPressed),
            ("<Mouse>/leftButton", input.GetMouseClickDown, input.GetMouseClickPressed),
            ("<Keyboard>/r", input.GetRestartDown, input.GetRestartPressed),
        };
        // One 0.02 s step after a press, both down and pressed hold. One step later only pressed
        // does, so down lasts one frame. One step after release, pressed is false.
        foreach (var (control, down, pressed) in buttons)
        {
            InputSystem.Set(control, new Vector2(1, 0));
            Engine.Step(0.02f);
            Assert.True(down() && pressed());
            Engine.Step(0.02f);
            Assert.True(!down() && pressed());
            InputSystem.Set(control, Vector2.zero);
            Engine.Step(0.02f);
            Assert.False(pressed());
        }
        // The stick and the mouse position must read back exactly as set after one step.
        InputSystem.Set("<Gamepad>/leftStick", new Vector2(0, -1));
        InputSystem.Set("<Mouse>/position", new Vector2(3, 4));
        Engine.Step(0.02f);
        Assert.Equal(new Vector2(0, -1), input.GetMovementAxis());
        Assert.Equal(new Vector2(3, 4), input.GetMouseAxis());
    }

    class CountingGraphic : Graphic
    {
        public int dirty;
        public override void SetVerticesDirty() => dirty++;
    }

    [Fact]
    public void ModifiersGiveCornerRadiiAndEmptySpriteLoadsOnce()
    {
        Engine.Reset();
        var image = new GameObject("Image");
        var graphic = image.AddComponent<CountingGraphic>();
        var free = image.AddComponent<FreeModifier>();
        var uniform = image.AddComponent<UniformModifier>();
        free.Radius = new Vector4(-1, 2, 3, 4);
        uniform.Radius = 5;
        // Each of the two Radius sets marks the graphic dirty once.
        Assert.Equal(2, graphic.dirty);
        // After OnValidate the negative corner -1 comes back as 0, giving (0, 2, 3, 4).
        Call(free, "OnValidate");
        var rect = new Rect(0, 0, 200, 60);
        Assert.Equal(new Vector4(0, 2, 3, 4), free.CalculateRadius(rect));
        Assert.Equal(new Vector4(5, 5, 5, 5), uniform.CalculateRadius(rect));
        // On a 200 by 60 rect RoundModifier gives 30 on every corner, half of the shorter side.
        Assert.Equal(new Vector4(30, 30, 30, 30), image.AddComponent<RoundModifier>().CalculateRadius(rect));

        // Get must hand back the same sprite each time, and IsEmptySprite must accept it while
        // rejecting a new Sprite.
        Assert.NotNull(EmptySprite.Get());
        Assert.Same(EmptySprite.Get(), EmptySprite.Get());
        Assert.True(EmptySprite.IsEmptySprite(EmptySprite.Get()));
        Assert.False(EmptySprite.IsEmptySprite(new Sprite()));
    }

    [Fact]
    public void GizmosShowWhereTheBridgeCanActivateAndTheFloorUnderneath()
    {
        Start();
        var bridge = Find<Bridge>();
        // Gizmos.color keeps the last color drawn. Red at the start and green after turning up
        // show where Bridge can activate, and the movement controller's selected gizmo ends on
        // blue.
        Call(bridge, "OnDrawGizmos");
        Assert.Equal(Color.red, Gizmos.color);
        Play("up");
        Call(bridge, "OnDrawGizmos");
        Assert.Equal(Color.green, Gizmos.color);
        Call(bridge.movementController, "OnDrawGizmosSelected");
        Assert.Equal(Color.blue, Gizmos.color);
    }
}

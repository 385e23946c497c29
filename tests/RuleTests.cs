/*
 * Tests gameplay rules by building a level from text rows with Start, driving it with a
 * comma-separated command string through Play, and then checking character state, logged messages
 * or a computed corner radius. Each test calls Start or Engine.Reset before it acts, so no test
 * relies on state left by another.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;
using Xunit;
using static Game;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Only the first layout allows activation. The last case moves the bridge right and down onto
    /// another cell before checking.
    /// </summary>
    [Theory]
    [InlineData("", true, "B", ".", "#")]
    [InlineData("", false, "B", ".", ".")]
    [InlineData("", false, "B", "#", "#")]
    [InlineData("", false, "B", ".", "~")]
    [InlineData("right, down", false, "B~", "..", ".#")]
    public void BridgeNeedsAGapAheadGroundBeyondAndNoCrumblingFloor(string commands, bool canActivate, params string[] map)
    {
        Start(map);
        Play(commands);
        Assert.Equal(canActivate, Find<Bridge>().CanAbilityBeActivated());
    }

    /// <summary>
    /// Each trailing R shortens the landing x by one: CM### gives 4, CM##R gives 3 and CM#RR gives
    /// 2. Only the case ending in '.' leaves movement locked, which the test reads as a fall.
    /// </summary>
    [Theory]
    [InlineData("CM###", 4, false)]
    [InlineData("CM##R", 3, false)]
    [InlineData("CM#RR", 2, false)]
    [InlineData("CM##.", 4, true)]
    public void MushroomLaunchesThreeElseTwoElseOneCellsAndAGapMakesItFall(string map, int x, bool falls)
    {
        Start(map);
        // The waits let the launch finish before the chestnut's grid location is read.
        Play("swapright, activate, wait 1, right, wait 1");
        var chestnut = Find<Chestnut>();
        Assert.Equal(new Vector2Int(x, 0), chestnut.movementController.desiredGridLocation);
        Assert.Equal(falls, chestnut.movementController.lockMovement);
        Assert.True(Logged("Sound event:/Boing"));
    }

    [Fact]
    public void ChestnutEmptyVariantAndAMushroomOnCrumblingFloorRefuse()
    {
        Start("CV", "M~");
        Play("activate, swapright, activate, swapright, right, activate");
        Assert.Equal(new Vector2Int(1, 0), Find<Mushroom>().movementController.currentGridLocation);
        // No variant ends with activated set, so every activate in the command string was refused.
        Assert.DoesNotContain(Object.FindObjectsOfType<AbstractCharacterVariant>(), c => c.activated);
    }

    [Fact]
    public void SwapSkipsTheUnselectableAndGameOverRestarts()
    {
        Start();
        Find<Mushroom>().Kill(100);
        // The dead mushroom is unselectable, so swapright passes it and lands on the pine cone.
        Play("swapright");
        Assert.True(Find<PineCone>().currentlyControlled);
        Play("swapleft");
        Assert.True(Find<Bridge>().currentlyControlled);

        foreach (var character in Object.FindObjectsOfType<AbstractCharacterVariant>())
            character.Kill(100);
        Find<CharacterVariantSelector>().swapCharacter(1);
        // With every character dead, the short wait lets the game-over warning be logged; a living
        // bridge afterwards shows the level restarted.
        Play("wait 0.1");
        Assert.True(Logged("Warning: NOT IMPLEMENTED GAME OVER"));
        Assert.False(Find<Bridge>().dead);
    }

    [Theory]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Top, 8, 8, 0, 0)]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Right, 0, 8, 8, 0)]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Bottom, 0, 0, 8, 8)]
    [InlineData(OnlyOneEdgeModifier.ProceduralImageEdge.Left, 8, 0, 0, 8)]
    public void OnlyOneEdgeRoundsTheTwoCornersOfItsSide(OnlyOneEdgeModifier.ProceduralImageEdge side, float x, float y, float z, float w)
    {
        Engine.Reset();
        var edge = new GameObject("Image").AddComponent<OnlyOneEdgeModifier>();
        // Writes 8 into the component's radius member by name, before CalculateRadius reads it.
        Levels.Set(edge, "radius", 8f);
        edge.Side = side;
        // Two adjacent components get 8 and the rest get 0; for example, Top gives (8, 8, 0, 0).
        Assert.Equal(new Vector4(x, y, z, w), edge.CalculateRadius(new Rect(0, 0, 100, 100)));
    }
}

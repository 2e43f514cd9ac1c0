/*
 * Exercises single board pieces and the board camera through taps, holds, drags, pinches and raw
 * touches, reading results from the text dump. P returns one piece's dump line, Is checks how it
 * starts, and Cam returns the camera line. Touch replaces the whole touch list and then steps the
 * engine loop once; finger ids follow argument position, so the same finger continues from call to
 * call. Most tests reach the board through BoardSaveTests.OpenSave instead of winning a campaign.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardPieceTests : SceneTest
{
    static string P(string name) => Camp.Lines().First(l => l.StartsWith("Piece " + name + ":"));
    static void Is(string name, string state) => Assert.StartsWith("Piece " + name + ": " + state, P(name));
    static string Cam() => Camp.Lines().First(l => l.StartsWith("Camera "));
    static void Touch(TouchPhase phase, params Vector2[] at)
    {
        Input.touches.Clear();
        for (int i = 0; i < at.Length; i++)
            Input.touches.Add(new UnityEngine.Touch { fingerId = i, position = at[i], phase = phase });
        EngineLoop.Step();
    }

    [Fact]
    public void PiecesTurnInTheSaveViewOnly()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Campaign_1", "click Easy", "tap Tile_A", "drag Cube_Probe 100 0");
        // Before the save view, taps and drags leave pieces unchanged.
        Is("Tile_A", "side 1, shown");
        Assert.EndsWith("at (0, -3)", P("Cube_Probe"));
        Run("click StepReady");
        Camp.Win("6_1");
        Run("click SummarySave", "tap Tile_A", "hold Tile_B", "tap Counter_Food", "tap Cube_Red", "drag Cube_Probe 3000 3000", "tap Token_Rover");
        Is("Tile_A", "side 2, shown, sprite Tile_A_2");
        // Holding a piece hides it behind a half-transparent placeholder.
        Is("Tile_B", "side 1, hidden, sprite Placeholder, colour (1, 1, 1, 0.5)");
        Is("Counter_Food", "side 1, shown, sprite Counter_Food, colour (1, 1, 1, 1), count 2");
        Is("Cube_Red", "side 2, shown, colour (0, 1, 0, 1)");
        // A 3000-pixel drag stops the probe at (12, 8) instead of carrying it that far.
        Assert.EndsWith("at (12, 8)", P("Cube_Probe"));
        Is("Token_Rover", "side 2, shown, sprite Token_Rover_Back");
        Run("pinch 4", "drag 100,100 -3000 -3000");
        // The camera moves against the drag and stops at x 7.89, y 5.69 at this zoom.
        Assert.Equal("Camera BoardCamera: at (7.89, 5.69, -4)", Cam());
    }

    [Fact]
    public void EachKindCyclesItsSides()
    {
        BoardSaveTests.OpenSave();
        Transform enable = BoardSaveTests.Piece("Tile_A").transform.Find("EnableGroup");
        Run("tap Tile_A");
        // EnableGroup turns on with Tile_A's second side and off again when it cycles back to side
        // 1.
        Assert.True(enable.gameObject.activeSelf);
        Run("tap Tile_A", "tap Tile_B", "tap Tile_B");
        Assert.False(enable.gameObject.activeSelf);
        Is("Tile_A", "side 1, shown");
        // Tile_A cycles two sides and Tile_B three.
        Is("Tile_B", "side 3, shown");
        Run("tap Tile_B", "tap Counter_Food");
        Is("Tile_B", "side 1, shown");
        Assert.Equal("Counter02", BoardSaveTests.Piece("Counter_Food").transform.Find("Counter").GetComponent<SpriteRenderer>().sprite.name);
        Run("tap Counter_Food", "tap Counter_Food");
        Is("Counter_Food", "side 1, hidden, sprite Placeholder, colour (1, 1, 1, 0.5), count 0");
        Run("tap Counter_Food", "hold Counter_Food");
        // After a tap, holding the counter hides it again at count 0, and the next tap shows it at
        // count 1.
        Is("Counter_Food", "side 1, hidden, sprite Placeholder, colour (1, 1, 1, 0.5), count 0");
        Run("tap Counter_Food");
        Is("Counter_Food", "side 1, shown, sprite Counter_Food, colour (1, 1, 1, 1), count 1");
        Run("tap Cube_Tri");
        Is("Cube_Tri", "side 2, shown, colour (1, 1, 0, 1)");
        Run("tap Cube_Tri");
        // Cube_Tri's third side hides it; the next tap returns to blue side 1.
        Is("Cube_Tri", "side 3, hidden");
        Run("tap Cube_Tri", "hold Token_Rover");
        Is("Cube_Tri", "side 1, shown, colour (0, 0, 1, 1)");
        Is("Token_Rover", "side 1, shown");
    }

    [Fact]
    public void GroupRulesHold()
    {
        BoardSaveTests.OpenSave();
        // Slot_2 starts removed and is shown once Slot_1 is tapped.
        Is("Slot_2", "side 1, removed");
        Run("tap Site_1", "tap Site_2", "tap Slot_1", "tap Marker_1", "tap Marker_2");
        Is("Site_1", "side 1, shown");
        // Only one site holds side 2, and tapping it again keeps it there.
        Is("Site_2", "side 2, shown");
        Is("Slot_2", "side 1, shown");
        Is("Marker_1", "side 2");
        Is("Marker_2", "side 3");
        Run("tap Site_2", "tap Marker_2");
        Is("Site_2", "side 2, shown");
        Is("Marker_2", "side 1");
    }

    [Fact]
    public void CameraStaysInBoundsAndMovablesLiftWhileHeld()
    {
        Run("click Player_Medic", "click Player_Geologist", "click Player_Engineer");
        BoardSaveTests.OpenSave();
        Transform players = BoardSaveTests.Piece("Players").transform;
        // Three players fill the first three places with these x offsets and Player4 stays hidden.
        Assert.Equal(new[] { -1.5f, -0.5f, 1.5f }, new[] { 1, 2, 3 }.Select(i => players.Find("Player" + i).localPosition.x));
        Assert.False(players.Find("Player4").gameObject.activeSelf);
        Run("pinch 0.1");
        // Zoom stops at z -20 going out and at z -4 going in.
        Assert.Equal("Camera BoardCamera: at (0, 0, -20)", Cam());
        Run("pinch 9", "drag 100,100 0 3000");
        Assert.Equal("Camera BoardCamera: at (0, -5.69, -4)", Cam());
        Run("drag Cube_Probe 300 0");
        // Dragging a piece does not pan the camera.
        Assert.Equal("Camera BoardCamera: at (0, -5.69, -4)", Cam());
        Transform probe = BoardSaveTests.Piece("Cube_Probe").transform;
        Vector2 at = Camera.main.WorldToScreenPoint(probe.position);
        Touch(TouchPhase.Began, at);
        Touch(TouchPhase.Stationary, at);
        // A held piece grows to 1.4 and lifts to z -0.1.
        Assert.Equal((1.4f, -0.1f), (probe.localScale.x, probe.position.z));
        for (int i = 1; i <= 10; i++)
            Touch(TouchPhase.Moved, at + new Vector2(-30 * i, 0), new Vector2(900 - 30 * i, 300));
        Touch(TouchPhase.Ended, at + new Vector2(-300, 0), new Vector2(600, 300));
        Input.touches.Clear();
        Run("wait 1");
        Assert.NotEqual("Camera BoardCamera: at (0, -5.69, -4)", Cam());
        Assert.Equal((1f, 0f), (probe.localScale.x, probe.position.z));
    }
}

/*
 * Saves the campaign board to a named file and loads it back, checking prompts and what a restore
 * applies. Pieces gives the dump to compare, and Piece finds a save element under CampaignSave,
 * inactive ones included. OpenSave shows the save board for the first campaign's C01 scenario
 * without playing it. SavedSide reads a written file and returns the side stored under a piece's
 * saveId, failing if the file cannot be read.
 */
using System.Linq;
using GameSave;
using Xunit;

public class BoardSaveTests : SceneTest
{
    // the exclusive sites are left out: a load applies their group rule (one on side 2, the rest removed)
    public static string Pieces() => string.Join("\n", Camp.Lines().Where(l => l.StartsWith("Piece ") && !l.Contains("Site_")));
    public static SaveElement Piece(string name) =>
        Find<BoardSetup>("CampaignSave").GetComponentsInChildren<SaveElement>(true).First(x => x.name == name);
    internal static void OpenSave()
    {
        var f = FileStructureInterface.instance;
        BoardSetupController.instance.ShowSave(f.campaigns[0], f.scenarios.Find(s => s.code == "C01"), null);
        App.Run("wait 0");
    }
    static int SavedSide(string file, string piece)
    {
        var m = new SaveFileManager();
        m.SetFile(file);
        Assert.True(m.Read());
        return m.fileData.board.elements.Find(e => e.elementId == Piece(piece).saveId).visibleSide;
    }

    [Fact]
    public void SavedBoardComesBackOnLoad()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Campaign_1", "click Easy", "click StepReady");
        Camp.Win("6_1");
        Run("click SummarySave");
        Assert.True(Camp.Sees("Text ScreenTitle: SAVE"));
        Run("tap Tile_B", "hold Tile_A", "tap Counter_Food", "tap Slot_1", "tap Cube_Red", "drag Token_Rover 100 50", "click StepReady");
        // The file name defaults to the scenario's title.
        Assert.True(Camp.Sees("Input FileName: Red Frontier Arrival"));
        string saved = Pieces();
        Assert.Contains("Piece Players: side 1, shown, showing Player1 Player3", saved);
        Run("click SaveGame");
        Assert.True(Camp.Sees("Text InfoPromptMessage: Game saved."));
        // The changes made after saving are dropped with DontSave, the file is loaded by name, and
        // the board must equal the dump taken before saving.
        Run("click InfoPromptAccept", "click SummarySave", "tap Tile_A", "hold Counter_Food", "tap Tile_B", "tap Cube_Red",
            "drag Token_Rover -200 0", "click StepReady", "click DontSave", "click SummaryContinue", "click Player_Geologist",
            "click OpenLoad", "type LoadName Red Frontier Arrival", "click Load");
        Assert.True(Camp.Sees("Text ScreenTitle: LOAD"));
        Assert.Equal(saved, Pieces());
        Run("click StepReady");
        Assert.True(Find<BoardSetup>("C02").gameObject.activeInHierarchy);
    }

    [Fact]
    public void SaveNameCancelAndOverwritePrompt()
    {
        OpenSave();
        Run("click StepReady", "type FileName ");
        // An empty name disables SaveGame.
        Assert.StartsWith("disabled", App.Run("click SaveGame"));
        Run("click CancelSave");
        Assert.True(Camp.Sees("Button StepReady") && !Camp.Sees("Input FileName: "));
        Run("click StepReady", "type FileName A", "click SaveGame", "click InfoPromptAccept");
        // A completed save closes the board.
        Assert.DoesNotContain("Piece ", App.Show());
        OpenSave();
        Run("tap Tile_B", "click StepReady", "type FileName A", "click SaveGame");
        Assert.True(Camp.Sees("Text YesNoPromptMessage: A\\n\\nOverwrite it?"));
        Run("click YesNoPromptReject");
        // Rejecting the overwrite keeps the file's Tile_B on side 1; accepting writes side 2.
        Assert.Equal(1, SavedSide("A", "Tile_B"));
        Run("click SaveGame", "click YesNoPromptAccept", "click InfoPromptAccept");
        Assert.Equal(2, SavedSide("A", "Tile_B"));
        OpenSave();
        Run("click StepReady", "type FileName B", "click DontSave");
        Assert.DoesNotContain("Piece ", App.Show());
        var b = new SaveFileManager();
        b.SetFile("B");
        // DontSave writes no file for the typed name.
        Assert.False(b.Exists());
    }

    [Fact]
    public void RestoreGoesBySaveIdAndTokensGetOnlyTheirPosition()
    {
        Run("click OpenLoad", "type LoadName Nothing", "click Load");
        // A name that was never saved still opens the board in its default layout, and StepReady
        // then returns to the load screen with no campaign set.
        Assert.True(Camp.Sees("Piece Tile_B: side 1, shown, sprite Tile_B_1, colour (1, 1, 1, 1), at (-4, 3)"));
        Run("click StepReady");
        Assert.True(Camp.Sees("Text LoadTitle: Load game"));
        Assert.Null(CampaignController.instance.currentCampaign);
        OpenSave();
        // Entries are matched by saveId, and id 999 matches no piece and changes nothing.
        BoardSetupController.instance.Restore(new BoardData { elements = new() {
            new() { elementId = Piece("Tile_B").saveId, visibleSide = 3, positionX = 1, positionY = 2 },
            new() { elementId = Piece("Cube_Red").saveId, visibleSide = BoardElementVisibleSide.Token, hidden = true, positionX = 5, positionY = 6 },
            new() { elementId = 999, visibleSide = 2 } } });
        string p = Pieces();
        Assert.Contains("Piece Tile_B: side 3, shown, sprite Tile_B_3, colour (1, 1, 1, 1), at (1, 2)", p);
        // A Token entry sets only the position: Cube_Red keeps side 1 and stays shown despite
        // hidden, and Tile_A, absent from the data, keeps its default.
        Assert.Contains("Piece Cube_Red: side 1, shown, colour (1, 0, 0, 1), at (5, 6)", p);
        Assert.Contains("Piece Tile_A: side 1, shown, sprite Tile_A_1, colour (1, 1, 1, 1), at (-6, 3)", p);
    }
}

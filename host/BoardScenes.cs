/*
 * Builds the board half of the main scene in code. BuildBoard makes the board root with its
 * camera, the shared board view, the save confirmation, the hint screen and two prompts, then
 * calls BuildSetup for each scenario code except noSetup, and once more for "CampaignSave".
 * BuildSetup lays out camera steps, hidden hints and a fixed set of pieces through Step, Multi,
 * Piece and Movable. The placeholder sprite and the TopLeft and BottomRight markers are static
 * fields set in BuildBoard and read by the later Piece and Movable calls, so BuildBoard must set
 * them before any setup is built.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board part of scene 1: the BoardSetupController with its camera, steps, save and hint views,
/// and one BoardSetup per scenario code plus "CampaignSave", each holding pieces of every kind.
/// Missing art is a blank placeholder sprite.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Created anew on each BuildBoard call and handed to every piece and to the players group;
    /// Piece reads it, so it has to be set before the first BuildSetup call.
    /// </summary>
    static Sprite placeholder;
    /// <summary>
    /// The same two marker objects go to CameraMove and, through Movable, to every movable piece.
    /// </summary>
    static GameObject topLeft, bottomRight;

    static BoardSetupController BuildBoard(Transform r, GameObject ui, List<string> codes, string noSetup)
    {
        // Set first, because BuildSetup at the end of this method gives it to each piece.
        placeholder = Sprite.Create("Placeholder", 1f, 1f);
        board = Go("Board", r);
        Transform b = board.transform;
        BoardSetupController bsc = board.AddComponent<BoardSetupController>();
        bsc.mainSceneCanvas = ui;

        GameObject cam = Go("BoardCamera", b);
        // The MainCamera tag makes this the camera that Camera.main returns; at z -10 it sits 10
        // units in front of the pieces, which all lie at z 0.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        // App.ScreenPoint turns piece positions into screen points through this camera; while it
        // is null, touches aimed at pieces report "not found".
        boardCamera = cam.AddComponent<Camera>();

        // Common board view: markers, token selection, camera moves and the steps panel.
        GameObject common = Go("CommonBoard", b);
        bsc.commonBoardSetup = common;
        Transform c = common.transform;
        topLeft = Go("TopLeft", c);
        // The markers sit at (-12, 8) and (12, -8), the corners of a 24 by 16 rectangle centred on
        // the origin.
        topLeft.transform.position = new Vector3(-12f, 8f, 0f);
        bottomRight = Go("BottomRight", c);
        bottomRight.transform.position = new Vector3(12f, -8f, 0f);
        TokenSelect tokens = Add<TokenSelect>("TokenSelect", c);
        tokens.CameraView = boardCamera;
        tokens.CurrentSelectables = new List<Lean.Touch.LeanSelectable>();
        CameraMove move = Add<CameraMove>("CameraMove", c);
        move.Camera = boardCamera;
        move.TopLeft = topLeft;
        move.BottomRight = bottomRight;
        // The camera's start at z -10 and the step positions, at z -6 to -8, all lie between these
        // two limits.
        move.DistanceMin = -20f;
        move.DistanceMax = -4f;
        move.TokenSelector = tokens;

        BoardSetupStepsManager steps = Add<BoardSetupStepsManager>("Steps", c);
        Transform s = steps.transform;
        steps.setupCamera = boardCamera;
        steps.screenTitle = Label("ScreenTitle", s);
        steps.stepValueText = Label("StepValue", s);
        Add<TextMeshProUGUI>("StepInfo", s);
        steps.scrollbar = Add<Scrollbar>("StepScroll", s);
        // Previous, Next and Ready call the steps manager directly, as the scene's persistent
        // listeners would.
        steps.previousButton = Btn("StepPrevious", s, steps.PreviousStep);
        steps.nextButton = Btn("StepNext", s, steps.NextStep);
        Btn("StepReady", s, steps.Ready);
        // Move returns a new object on each call, so changing one of these three configs leaves
        // the others untouched.
        steps.stepFirst = Move();
        steps.stepDefault = Move();
        steps.stepLast = Move();

        // Save confirmation: the file name and the save buttons.
        GameObject save = Go("SaveConfirmation", b);
        bsc.saveConfirmationScreen = save;
        Label("SaveConfirmationTitle", save.transform, "SaveConfirmationTitle");
        InputField fileName = Add<InputField>("FileName", save.transform);
        // The typed value is ignored; the controller is only told that the name changed.
        fileName.onValueChanged.AddListener(x => bsc.SaveFileNameChanged());
        bsc.saveButton = Btn("SaveGame", save.transform, bsc.DoSave);
        Btn("CancelSave", save.transform, bsc.CancelSave);
        Btn("DontSave", save.transform, bsc.DontSave);

        // Setup hints shown after the last setup step.
        BoardSetupHintScreen hints = Add<BoardSetupHintScreen>("SetupHints", b);
        bsc.setupHintScreen = hints;
        Label("SetupHintsTitle", hints.transform, "SetupHintsTitle");
        hints.hintView = Add<TextMeshProUGUI>("HintText", hints.transform);
        hints.scrollbar = Add<Scrollbar>("HintScroll", hints.transform);
        hints.nextButton = Btn("HintNext", hints.transform, hints.Next);
        // Done is wired to the controller rather than to the hint screen, while Next stays on the
        // hint screen.
        hints.doneButton = Btn("HintDone", hints.transform, bsc.SetupDone);

        // The third argument gives the yes/no prompt a reject button; the info prompt only gets
        // accept.
        bsc.yesNoPrompt = Popup<MessageScreen>("YesNoPrompt", b, true);
        bsc.infoPrompt = Popup<MessageScreen>("InfoPrompt", b, false);

        // One setup per scenario code except noSetup, whose mission starts straight away; the
        // number of hints varies from 0 to 4.
        for (int i = 0; i < codes.Count; i++)
            if (codes[i] != noSetup)
                BuildSetup(b, codes[i], new[] { 2, 4, 0, 1, 3 }[i % 5], BoardSetupStep.Type.Setup);
        // The campaign save setup has no hints; BuildSetup gives it three Save steps followed by
        // two Load steps.
        BuildSetup(b, "CampaignSave", 0, BoardSetupStep.Type.Save);
        return bsc;
    }

    static BoardSetupStepsManager.CameraMovementCfg Move()
    {
        return new BoardSetupStepsManager.CameraMovementCfg { time = 0.3f, ease = LeanTweenType.linear };
    }

    static void BuildSetup(Transform parent, string name, int hintCount, BoardSetupStep.Type type)
    {
        // Show in App lists pieces beneath any object that has a BoardSetup, so every piece below
        // ends up in that listing.
        Transform t = Go(name, parent).AddComponent<BoardSetup>().transform;

        // Steps: their positions are where the camera goes, their x rotation its tilt.
        Step(t, type, 1, new Vector3(-4f, 2f, -7f), 0f);
        Step(t, type, 2, new Vector3(3f, 2f, -6f), 10f);
        Step(t, type, 3, new Vector3(0f, -2f, -8f), -10f);
        // Only the Save setup gets Load steps, numbered 1 and 2 after its three Save steps.
        if (type == BoardSetupStep.Type.Save)
        {
            Step(t, BoardSetupStep.Type.Load, 1, new Vector3(-3f, 1f, -7f), 0f);
            Step(t, BoardSetupStep.Type.Load, 2, new Vector3(3f, -1f, -7f), 0f);
        }
        for (int i = 0; i < hintCount; i++)
        {
            // Hints are named from 0 but keyed from 1: SetupHint0 gets the key BoardHint1. All of
            // them start inactive.
            GameObject hint = Go("SetupHint" + i, t);
            hint.SetActive(false);
            hint.AddComponent<I18nLabel>().key = "BoardHint" + (i + 1);
        }

        // Pieces of every kind.
        SaveElementMultiSprite tileA = Multi(t, "Tile_A", -6f, 3f, 2);
        GameObject bonus = Go("EnableGroup", tileA.transform);
        bonus.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Tile_A_Bonus", 0.5f, 0.5f);
        // Tile_B has three sides and also gets a RandomElementRotation.
        Multi(t, "Tile_B", -4f, 3f, 3).gameObject.AddComponent<RandomElementRotation>();
        SaveElementMultiSprite site1 = Multi(t, "Site_1", -2f, 3f, 2);
        SaveElementMultiSprite site2 = Multi(t, "Site_2", 0f, 3f, 2);
        SaveElementMultiSprite slot1 = Multi(t, "Slot_1", 2f, 3f, 2);
        SaveElementMultiSprite slot2 = Multi(t, "Slot_2", 4f, 3f, 2);
        SaveElementMultiSprite marker1 = Multi(t, "Marker_1", -6f, 0f, 3);
        SaveElementMultiSprite marker2 = Multi(t, "Marker_2", -4f, 0f, 3);

        // The food counter can hold at most 3 and starts at 1; the Counter child gets an empty
        // SpriteRenderer.
        SaveElementSprite food = Piece<SaveElementSprite>(t, "Counter_Food", -2f, 0f, false);
        food.MaxNumberOfElements = 3;
        food.NumberOfElements = 1;
        Go("Counter", food.transform).AddComponent<SpriteRenderer>();

        // Cubes pass true to Piece, so they get a MeshRenderer and a 3D collider. Their main
        // colour is set on the shared material, with altColor as a second colour.
        SaveElementCubeColor red = Piece<SaveElementCubeColor>(t, "Cube_Red", 0f, 0f, true);
        red.GetComponent<MeshRenderer>().sharedMaterial.color = Color.red;
        red.altColor = new Color(0f, 1f, 0f);
        SaveElementCube3Color tri = Piece<SaveElementCube3Color>(t, "Cube_Tri", 2f, 0f, true);
        tri.GetComponent<MeshRenderer>().sharedMaterial.color = new Color(0f, 0f, 1f);
        tri.altColor = new Color(1f, 1f, 0f);
        tri.side3Color = new Color(1f, 1f, 1f, 0f);

        // The rover is a sprite piece with a separate reverse-side sprite; Movable then gives it
        // the board camera and the two markers.
        SaveElementMovableToken rover = Piece<SaveElementMovableToken>(t, "Token_Rover", -4f, -3f, false);
        rover.ReverseSide = Sprite.Create("Token_Rover_Back", 1f, 1f);
        Movable(rover);
        Movable(Piece<SaveElementMovableCube>(t, "Cube_Probe", 0f, -3f, true));

        GameObject playersGo = Go("Players", t);
        playersGo.transform.localPosition = new Vector3(4f, -3f, 0f);
        // x = i - 2.5 places the four players at -1.5, -0.5, 0.5 and 1.5, one unit apart and
        // centred on the group at (4, -3).
        for (int i = 1; i <= 4; i++)
        {
            GameObject p = Go("Player" + i, playersGo.transform);
            p.transform.localPosition = new Vector3(i - 2.5f, 0f, 0f);
            p.AddComponent<SpriteRenderer>().sprite = Sprite.Create("Player" + i, 0.8f, 0.8f);
        }
        // The component is added only after its four children exist; Show reports which of those
        // children are active.
        playersGo.AddComponent<SaveElementPlayers>().Placeholder = placeholder;

        // Groups come after their pieces, so the pieces are awake when a group checks them; one
        // group per rule, as a group applies its exclusive rule to any piece it holds.
        Add<SaveElementGroup>("Group_Sites", t).GroupExclusives = new List<SaveElement> { site1, site2 };
        Add<SaveElementGroup>("Group_Slots", t).GroupExpandables = new List<SaveElement> { slot1, slot2 };
        Add<SaveElementGroup>("Group_Markers", t).GroupExclusiveSides = new List<SaveElement> { marker1, marker2 };
    }

    static void Step(Transform setup, BoardSetupStep.Type type, int number, Vector3 position, float tilt)
    {
        // The enum name is used, so Setup with number 2 gives "SetupStep2"; the same string serves
        // as the object name and as the i18n key.
        BoardSetupStep step = Add<BoardSetupStep>(type + "Step" + number, setup);
        step.type = type;
        step.i18nKey = type + "Step" + number;
        // World position and rotation are set, not local ones, so each step's camera pose does not
        // depend on where its setup sits.
        step.transform.position = position;
        step.transform.rotation = Quaternion.Euler(tilt, 0f, 0f);
    }

    static SaveElementMultiSprite Multi(Transform parent, string name, float x, float y, int sides)
    {
        // Multi passes false, so the piece starts as a sprite piece; the sprite is then replaced
        // with the first of its own list. For Marker_1 with 3 sides, that list is Marker_1_1,
        // Marker_1_2 and Marker_1_3.
        SaveElementMultiSprite piece = Piece<SaveElementMultiSprite>(parent, name, x, y, false);
        piece.Sprites = new List<Sprite>();
        for (int i = 1; i <= sides; i++)
            piece.Sprites.Add(Sprite.Create(name + "_" + i, 1f, 1f));
        piece.GetComponent<SpriteRenderer>().sprite = piece.Sprites[0];
        return piece;
    }

    static void Movable(SaveElementMovable piece)
    {
        // This only works after BuildBoard has set boardCamera and the markers.
        piece.Camera = boardCamera;
        piece.TopLeft = topLeft;
        piece.BottomRight = bottomRight;
    }

    /// <summary>A piece: a sprite with a 2D collider, or a cube (mesh) with a 3D collider.</summary>
    static T Piece<T>(Transform parent, string name, float x, float y, bool cube) where T : SaveElement
    {
        GameObject go = Go(name, parent);
        // The position is local to the setup, with z 0.
        go.transform.localPosition = new Vector3(x, y, 0f);
        if (cube)
        {
            go.AddComponent<MeshRenderer>();
            // Cubes get a 0.8 box collider; sprite pieces get a 1 by 1 collider.
            go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name, 1f, 1f);
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        }
        // T is added last, after the renderer and collider, so callers that look up the
        // MeshRenderer on the returned piece find it.
        T piece = go.AddComponent<T>();
        piece.Placeholder = placeholder;
        return piece;
    }
}

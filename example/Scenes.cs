/*
 * Builds the game's content in code. Register sets up the input axes and the Start button and
 * hands the engine the two scene builders, which Engine.Load then calls by build index. Intro and
 * Round each begin with View, which adds the camera, the focus point and the clouds. They then
 * create their objects through Add and assign the scripts' fields directly. AddPlayer and AddArm
 * give each arm the axis names that Register defines, and GhostArmPrefab builds the pose template
 * stored in the DanceManager's ghostArmPrefab.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the input settings and the two scenes, built with their fields wired as the
/// editor would. Sprites, clips and materials are blank placeholders with a name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each player's two sticks: P1LeftX, P1LeftY, P1RightX, P1RightY, then the same for P2.
        string[] axes = new string[8];
        for (int i = 0; i < axes.Length; i++)
            axes[i] = "P" + (i / 4 + 1) + (i % 4 < 2 ? "Left" : "Right") + (i % 2 == 0 ? "X" : "Y");
        // Define replaces every earlier axis and button, so calling Register again resets all
        // sticks to 0.
        Input.Define(axes, "Start");
        // The array order is the build index: Load(0) runs Intro and Load(1) runs Round.
        Engine.scenes = new System.Action[] { Intro, Round };
    }

    // Scene 0: the player walks in, the camera follows, the talk, then the menu.
    public static void Intro()
    {
        View();
        GameObject player = Add("Player", null, -8, 0);
        player.tag = "Player";
        player.AddComponent<PlayerIntro>();
        player.AddComponent<Collider2D>().size = new Vector3(1, 2);
        Add("Body", player.transform, 0, 0).AddComponent<Animator>();
        // Each trigger is a thin box, 0.2 wide and 10 tall, so the player's 1 by 2 box overlaps it
        // at any height it walks at; the engine sends OnTriggerEnter2D to both objects on the
        // first overlap.
        Add("TriggerCameraFollow", null, -4.9f, 0).AddComponent<Collider2D>().size = new Vector3(0.2f, 10);
        Add("TriggerCameraFollow2", null, 1, 0).AddComponent<Collider2D>().size = new Vector3(0.2f, 10);

        GameObject controller = Add("GameController", null, 0, 0);
        controller.tag = "GameController";
        controller.AddComponent<AudioSource>();
        TalkSequence talk = controller.AddComponent<TalkSequence>();
        talk.talk = new AudioClip { name = "talk" };
        // Each bubble is a child at local (0, 0), so all five sit at the parent's (1.5, 2.5).
        talk.talkBubbleParent = Add("TalkBubbles", null, 1.5f, 2.5f).transform;
        talk.talkBubble_01 = Add("TalkBubble_01", talk.talkBubbleParent, 0, 0);
        talk.talkBubble_02 = Add("TalkBubble_02", talk.talkBubbleParent, 0, 0);
        talk.talkBubble_03 = Add("TalkBubble_03", talk.talkBubbleParent, 0, 0);
        talk.talkBubble_04 = Add("TalkBubble_04", talk.talkBubbleParent, 0, 0);
        talk.talkBubble_05 = Add("TalkBubble_05", talk.talkBubbleParent, 0, 0);

        GameObject menu = Add("MenuPanel", null, 1.72f, 2.9f);
        menu.AddComponent<Animator>();
        // The play button carries the same RestartLevel script as the round's restart button, and
        // calling its Restart is how the intro reaches scene 1.
        Add("PlayButton", menu.transform, 0, 0).AddComponent<RestartLevel>();
    }

    // Scene 1: the round.
    public static void Round()
    {
        View();
        GameObject music = Add("GameManager", null, 0, 0);
        // The music clip is only assigned here; nothing in this builder plays it.
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        GameManager game = music.AddComponent<GameManager>();
        game.fader = Add("Fader", music.transform, 0, 0);
        game.fader.SetActive(false);
        // The fade's and the round's animation events.
        game.Invoke("StartGame", 1);
        // Both calls are queued at load, so StartGame fires 1 second and StopGame 60 seconds after
        // the scene is built.
        game.Invoke("StopGame", 60);

        GameObject manager = Add("DanceManager", null, 0, 0);
        DanceManager dance = manager.AddComponent<DanceManager>();
        dance.rainIncrease = 2;
        dance.roundTimeText = Add("RoundTime", null, 0, 4).AddComponent<Text>();
        // Player 1 stands at x -3 and player 2 at x 3, and index 0 of this array is player 1.
        dance.players = new[] { AddPlayer(1, -3), AddPlayer(2, 3) };
        // Index 0 colours first place and index 1 colours second place, as the placement test
        // checks.
        dance.placementColors = new[] { new Color(1, 0.84f, 0), new Color(0.75f, 0.75f, 0.75f) };
        dance.ghostArmPrefab = GhostArmPrefab();
        dance.rain = Add("Rain", null, 0, 6).AddComponent<ParticleSystem>();
        // WellWater is made with new GameObject rather than Add, so its RectTransform replaces the
        // Transform before the position and scale are set. Its y scale of 0.2 is the level the
        // tests start from.
        dance.wellWater = new GameObject("WellWater").AddComponent<RectTransform>();
        dance.wellWater.localPosition = new Vector3(0, -4);
        dance.wellWater.localScale = new Vector3(1, 0.2f, 1);
        dance.missMaterial = new Material { name = "miss" };
        dance.restartButton = Add("RestartButton", null, 0, 2);
        dance.restartButton.AddComponent<RestartLevel>();
        // The restart button starts hidden and is shown only after the places have been revealed.
        dance.restartButton.SetActive(false);
        dance.thunder = new AudioClip { name = "thunder" };
        dance.rainSound = new AudioClip { name = "rain" };
        // The rain source holds the same clip object as dance.rainSound.
        manager.AddComponent<AudioSource>().clip = dance.rainSound;
    }

    /// <summary>
    /// The GameObject constructor already puts the object into the loaded scene. With a null parent
    /// the local position is also the world position.
    /// </summary>
    static GameObject Add(string name, Transform parent, float x, float y)
    {
        GameObject added = new GameObject(name);
        added.transform.SetParent(parent);
        added.transform.localPosition = new Vector3(x, y);
        return added;
    }

    static void View()
    {
        GameObject camera = Add("Main Camera", null, 0, 0);
        camera.tag = "MainCamera";
        // Add leaves z at 0, so the camera's depth of -10 is set afterwards; the tests expect that
        // depth to stay at -10.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraBehaviour>();
        // During the dance the camera centres its x on this point, as the music test checks.
        Add("DanceFocusPoint", null, 0.5f, 0);
        Add("Cloud1", null, -6, 4).AddComponent<Clouds>().moveSpeed = 1;
        Add("Cloud2", null, 3, 5).AddComponent<Clouds>().moveSpeed = 2;
    }

    static Player AddPlayer(int number, float x)
    {
        GameObject body = Add("Player" + number, null, x, 0);
        body.tag = "Player";
        Player player = body.AddComponent<Player>();
        // The hands rest 1.5 units left and right of the body and 1 unit below it.
        player.leftHand = AddArm(body, "Left", "P" + number, -1.5f);
        player.rightHand = AddArm(body, "Right", "P" + number, 1.5f);
        GameObject hitText = Add("HitText", body.transform, 0, 3);
        player.hitText = hitText.AddComponent<Animator>();
        hitText.AddComponent<SpriteRenderer>();
        GameObject placement = Add("Placement", body.transform, 0, 4);
        placement.AddComponent<SpriteRenderer>();
        placement.AddComponent<Animator>();
        player.multiplierText = Add("Multiplier" + number, body.transform, 0, -3).AddComponent<Text>();
        player.ooga = new Sprite { name = "ooga" };
        player.booga = new Sprite { name = "booga" };
        player.placement = new[] { new Sprite { name = "first" }, new Sprite { name = "second" } };
        return player;
    }

    // An arm at the player's position, its hand resting at restX, -1 from it.
    static Transform AddArm(GameObject body, string side, string player, float restX)
    {
        ArmInput arm = Add(side + "Arm", body.transform, 0, 0).AddComponent<ArmInput>();
        arm.isLeft = side == "Left";
        // The names are built as player, side and X or Y, for example P1 + Left + X gives P1LeftX.
        // A name that Register didn't define makes reading that axis throw.
        arm.horizontal = player + side + "X";
        arm.vertical = player + side + "Y";
        arm.defaultPosition = new Vector3(restX, -1);
        // The hand is a child of the arm, and it is what the Player's leftHand or rightHand points
        // to.
        arm.hand = Add(side + "Hand", arm.transform, restX, -1).transform;
        return arm.hand;
    }

    // Both arms at the root, so a pose's hand is armLength from the pose's own position.
    static GameObject GhostArmPrefab()
    {
        // The constructor adds the ghost, and each Add below adds its children to the scene; the
        // Asset call at the end takes all of them out again.
        GameObject ghost = new GameObject("GhostArm");
        ghost.AddComponent<GhostArm>();
        foreach (string side in new[] { "Left", "Right" })
        {
            GameObject arm = Add(side + "Arm", ghost.transform, 0, 0);
            arm.AddComponent<LineRenderer>();
            Add(side + "Hand", arm.transform, 0, 0).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "hand" };
        }
        // After this the template never starts or updates and Find can't reach it; only the copies
        // made from it are live.
        return Engine.Asset(ghost);
    }
}

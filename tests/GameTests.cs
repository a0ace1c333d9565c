using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes and plays them as a player would, reading what the engine prints.
/// </summary>
public class GameTests
{
    readonly StringWriter printed = new StringWriter();

    public GameTests()
    {
        Console.SetOut(printed);
        Application.hasQuit = false;
        Scenes.Register();
    }

    [Fact]
    public void IntroWalksInStopsTalksThenShowsTheMenu()
    {
        Engine.Load(0);
        Transform player = Find("Player").transform, camera = Find("Main Camera").transform;
        Run(1);
        Assert.Equal(-6.5f, player.position.x, 2);
        Assert.Equal(-4.9f, camera.position.x, 2);
        Run(4);
        Assert.True(camera.position.x > -2);
        Run(1);
        float stoppedAt = player.position.x;
        Run(12);
        Assert.Equal(stoppedAt, player.position.x);
        // The frame clock isn't reset by a load, so times are compared as differences from the
        // moment the Body gets GoToIdle. The bubbles follow at 2, 4, 6, 8 and 10 seconds, and the
        // menu at 12.
        double stop = When("Body animation trigger GoToIdle");
        for (int bubble = 1; bubble <= 5; bubble++)
            Assert.Equal(2 * bubble, When("TalkBubble_0" + bubble + " shown") - stop, 1);
        Assert.Equal(1, Count("sound talk plays once"));
        Assert.Equal(12, When("MenuPanel animation state MenuInn") - stop, 1);
        Assert.True(Find("MenuPanel").activeSelf);
        Run(5);
        // The positions are compared as strings rounded to two decimals, because Vector3 == allows
        // only a tiny difference.
        Assert.Equal(new Vector3(1.72f, 2.9f, -10).ToString(), camera.position.ToString());
        Assert.Equal(4, Get<Camera>("Main Camera").orthographicSize, 2);
    }

    [Fact]
    public void PlayRestartAndStartLoadTheRound()
    {
        Engine.Load(0);
        Run(1);
        // This calls Restart directly, as the click command does.
        Get<RestartLevel>("PlayButton").Restart();
        Run(1);
        Assert.Equal(1, Count("scene 1 loaded"));
        Input.Press("Start");
        Run(1);
        // A Start press during a round doesn't reload it; it reloads only after the round has
        // ended, as the second press below shows.
        Assert.Equal(1, Count("scene 1 loaded"));
        PlayToTheEnd();
        Run(5);
        Input.Press("Start");
        Run(1);
        Assert.Equal(2, Count("scene 1 loaded"));
        PlayToTheEnd();
        Run(5);
        Get<RestartLevel>("RestartButton").Restart();
        Run(1);
        Assert.Equal(3, Count("scene 1 loaded"));
    }

    [Fact]
    public void StickMovesTheHandAndLettingGoReturnsItAfterTheDelay()
    {
        Engine.Load(1);
        Transform left = Find("LeftHand").transform, right = Find("RightHand").transform;
        Run(0.1f);
        Vector3 rest = right.position;
        Input.SetAxis("P1LeftY", 1);
        Input.SetAxis("P1RightX", 1);
        Run(1);
        // With the stick at (0, 1), the hand sits 5.5 above the player at x -3, so 5.5 is the
        // arm's full reach. Hold divides by the same number.
        Assert.Equal(new Vector3(-3, 5.5f), left.position);
        Assert.Equal(Quaternion.AngleAxis(270, Vector3.forward).ToString(), left.localRotation.ToString());
        Assert.Equal(new Vector3(2.5f, 0), right.position);
        Assert.Equal(Quaternion.identity.ToString(), right.localRotation.ToString());
        // A half stick reaches a quarter of the arm.
        Input.SetAxis("P1RightX", 0.5f);
        Run(1);
        Assert.Equal(new Vector3(-3 + 5.5f / 4, 0), right.position);
        // Inside the dead zone.
        Input.SetAxis("P1RightX", 0.3f);
        Run(0.9f);
        Assert.Equal(new Vector3(-3 + 5.5f / 4, 0), right.position);
        Run(0.3f);
        // The hand held its place for the 0.9 seconds inside the dead zone and is back at rest
        // within 1.2 seconds.
        Assert.Equal(rest, right.position);
    }

    [Fact]
    public void PosesFallFromAboveEachPlayerFromFiveSeconds()
    {
        Engine.Load(1);
        Run(4.9f);
        Assert.Empty(Poses());
        // The first poses appear between 4.9 and 5.1 seconds after the load.
        Run(0.2f);
        GameObject[] poses = Poses();
        Assert.Equal(new[] { -3f, 3f }, poses.Select(p => p.transform.position.x));
        Assert.InRange(poses[0].transform.position.y, 29.5f, 30);
        foreach (string hand in new[] { "LeftArm/LeftHand", "RightArm/RightHand" })
            Assert.Equal(poses[0].transform.FindChild(hand).localPosition, poses[1].transform.FindChild(hand).localPosition);
        float y = poses[0].transform.position.y;
        Run(1);
        // Poses fall 5 units a second, which PlayPose relies on when it waits for a pose to reach
        // y 0.
        Assert.Equal(y - 5, poses[0].transform.position.y, 2);
        Run(10.7f);
        Assert.Contains(poses[0], Engine.objects);
        Run(0.5f);
        // A pose is removed between 16.6 and 17.1 seconds after the load.
        Assert.DoesNotContain(poses[0], Engine.objects);
    }

    [Fact]
    public void MatchedPosesScoreWithTheMultiplierAndAMissResetsIt()
    {
        Engine.Load(1);
        Player one = Get<Player>("Player1"), two = Get<Player>("Player2");
        Run(5.1f);
        for (int hit = 1; hit <= 3; hit++)
        {
            PlayPose(true);
            Assert.Equal(hit % 2 == 1 ? "ooga" : "booga", one.hitText.GetComponent<SpriteRenderer>().sprite.name);
        }
        Assert.Equal(60, one.GetScore());
        Assert.Equal("x4", one.multiplierText.text);
        // The right hand alone.
        GameObject missed = PlayPose(false);
        Assert.Equal(60, one.GetScore());
        Assert.Equal("x1", one.multiplierText.text);
        // Every renderer of a missed pose, in both arms, gets the miss material.
        Assert.All(missed.transform.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal("miss", r.material.name));
        Assert.All(missed.transform.GetComponentsInChildren<LineRenderer>(), r => Assert.Equal("miss", r.material.name));
        Assert.Equal(0, two.GetScore());
        Assert.Equal("x1", two.multiplierText.text);
    }

    [Fact]
    public void CountdownSpeedsUpWithThunderThenRain()
    {
        Engine.Load(1);
        DanceManager dance = Get<DanceManager>("DanceManager");
        ParticleSystem rain = Get<ParticleSystem>("Rain");
        Transform well = Find("WellWater").transform;
        Run(1.1f);
        // After 1.1 seconds, the 60-second countdown shows 59.
        Assert.Equal("59", dance.roundTimeText.text);
        Run(28.8f);
        Assert.Equal(2, dance.spawnRate);
        Assert.Equal(0, Count("sound thunder plays once"));
        Assert.Equal(0, rain.emissionRate);
        Assert.Equal(0.2f, well.localScale.y);
        Run(0.2f);
        Assert.Equal("30", dance.roundTimeText.text);
        Assert.Equal(1.5f, dance.spawnRate);
        Assert.Equal(1, Count("sound thunder plays once"));
        Assert.Equal(dance.rainIncrease, rain.emissionRate);
        Run(5);
        Assert.Equal(6 * dance.rainIncrease, rain.emissionRate);
        float water = well.localScale.y;
        Assert.True(water > 0.2f);
        Assert.Equal(0, Count("sound rain plays"));
        Run(10);
        // The runs add up to 45.1 seconds and yield 45 lines, so the countdown text is set once a
        // second.
        Assert.Equal(45, Count("RoundTime text"));
        Assert.Equal(1, dance.spawnRate);
        Assert.Equal(1, Count("sound rain plays"));
        Assert.True(well.localScale.y > water);
    }

    [Fact]
    public void PlacesAreRevealedFromLastToFirstThenTheRestartButton()
    {
        Engine.Load(1);
        Player one = Get<Player>("Player1"), two = Get<Player>("Player2");
        Color[] colors = Get<DanceManager>("DanceManager").placementColors;
        Run(5.1f);
        PlayPose(true);
        PlayToTheEnd();
        // The places are revealed 2 seconds apart: second place by 2.05 seconds and first place by
        // 4.05 seconds.
        Run(2.05f);
        Assert.Equal("second", Placement(two).sprite.name);
        Assert.Equal(colors[1], Placement(two).color);
        Assert.Null(Placement(one).sprite);
        Assert.False(Find("RestartButton").activeSelf);
        Run(2);
        Assert.Equal("first", Placement(one).sprite.name);
        Assert.Equal(colors[0], Placement(one).color);
        Assert.True(Find("RestartButton").activeSelf);

        // A tie shares the first place, and the empty second place is passed at once.
        Input.Press("Start");
        // Defining the input again lets go of the sticks.
        Scenes.Register();
        Run(1);
        // The reload builds new Player objects, so the old references would still point to the
        // previous scene's objects.
        one = Get<Player>("Player1");
        two = Get<Player>("Player2");
        PlayToTheEnd();
        Run(2.05f);
        Assert.Equal("first", Placement(one).sprite.name);
        Assert.Equal("first", Placement(two).sprite.name);
        Assert.True(Find("RestartButton").activeSelf);
    }

    [Fact]
    public void EscapeQuits()
    {
        Engine.Load(1);
        Run(1);
        // Escape is accepted by Press as a KeyCode, though it isn't a defined button.
        Input.Press("Escape");
        Run(1);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void MusicPlaysWhileTheCameraShowsTheDance()
    {
        Engine.Load(1);
        Transform camera = Find("Main Camera").transform;
        Camera view = camera.GetComponent<Camera>();
        AudioSource music = Get<AudioSource>("GameManager");
        Run(0.9f);
        Assert.False(music.isPlaying);
        Run(10);
        Assert.True(music.isPlaying);
        Assert.Equal(Find("DanceFocusPoint").transform.position.x, camera.position.x, 2);
        Assert.Equal(3.5f, view.orthographicSize, 2);
        Run(60);
        Assert.False(music.isPlaying);
        Assert.Equal(new Vector3(0, 1, -10).ToString(), camera.position.ToString());
        Assert.Equal(5, view.orthographicSize, 2);
    }

    [Fact]
    public void CloudsDriftRightAndWrapAround()
    {
        Engine.Load(0);
        Transform cloud = Find("Cloud2").transform;
        Run(1);
        // Cloud2, with moveSpeed 2, moves from x 3 to 3.4 in one second.
        Assert.Equal(3 + 2 / 5f, cloud.position.x, 2);
        cloud.position = new Vector3(9.95f, 5);
        Run(0.1f);
        Assert.True(cloud.position.x < 10);
        Run(0.1f);
        // Once the cloud passes x 10, it reappears near x -12.
        Assert.InRange(cloud.position.x, -12, -11.9f);
    }

    static void Run(float seconds) => Engine.Run(seconds);
    /// <summary>
    /// Unlike GameObject.Find, this also finds inactive objects, and it throws when there is no
    /// match.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Copies are named GhostArm(Clone) because Instantiate appends "(Clone)" to the template's
    /// name.
    /// </summary>
    static GameObject[] Poses() => Engine.objects.Where(o => o.name == "GhostArm(Clone)").ToArray();
    static SpriteRenderer Placement(Player player) => player.transform.FindChild("Placement").GetComponent<SpriteRenderer>();

    // The time of the first printed line that holds the text.
    double When(string text) => double.Parse(Lines(text).First().Trim().Split(' ')[0], CultureInfo.InvariantCulture);
    int Count(string text) => Lines(text).Count();
    /// <summary>
    /// This searches the whole captured log, every earlier scene of the test included. Each line
    /// starts with the time, padded to 7 characters, which When trims and parses.
    /// </summary>
    System.Collections.Generic.IEnumerable<string> Lines(string text) => printed.ToString().Split('\n').Where(l => l.Contains(text));

    // Holds both of player 1's sticks on its next pose, or the right one alone, and player 2's right
    // one alone, until the pose is judged.
    static GameObject PlayPose(bool bothHands)
    {
        // The pose is chosen before any frame runs, so both players' poses are read from the same
        // moment.
        GameObject first = NextPose(-3);
        Hold("P1", first, bothHands);
        Hold("P2", NextPose(3), false);
        // At 5 units a second, a pose at y 25 reaches 0 after 5 seconds; the extra 0.1 seconds
        // gives the pose time to be judged.
        Run(first.transform.position.y / 5 + 0.1f);
        return first;
    }

    /// <summary>
    /// The lowest pose still above 0 at that x is the next one to arrive; poses at or below 0 are
    /// treated as already passed.
    /// </summary>
    static GameObject NextPose(float x) => Poses().Where(p => p.transform.position.x == x && p.transform.position.y > 0).OrderBy(p => p.transform.position.y).First();

    static void Hold(string player, GameObject pose, bool bothHands)
    {
        // Dividing a hand's local position by the reach of 5.5 gives the stick value that puts the
        // player's hand there.
        Vector3 left = pose.transform.FindChild("LeftArm/LeftHand").localPosition / 5.5f;
        Vector3 right = pose.transform.FindChild("RightArm/RightHand").localPosition / 5.5f;
        Input.SetAxis(player + "LeftX", bothHands ? left.x : 0);
        Input.SetAxis(player + "LeftY", bothHands ? left.y : 0);
        // The right stick is always held, so a pose played with one hand matches its right hand
        // only.
        Input.SetAxis(player + "RightX", right.x);
        Input.SetAxis(player + "RightY", right.y);
    }

    // Runs until the time is up and the last pose is judged.
    static void PlayToTheEnd()
    {
        // The loop steps 0.1 seconds until RoundTime is hidden, capped at 800 steps or 80 seconds,
        // so a round that never ends still returns.
        for (int i = 0; i < 800 && Find("RoundTime").activeSelf; i++)
            Run(0.1f);
    }
}

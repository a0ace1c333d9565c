using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one round: it spawns the same pose for every player on a timer and scores poses as they
/// cross y = 0. It speeds up during the countdown, then reveals places from last to first.
/// </summary>
public class DanceManager : MonoBehaviour
{
    public Text roundTimeText;
    public float hitAccuracy = 0.25f;
    public float spawnRate = 2.0f;
    public float armLength = 5.5f;
    public int score = 10;
    public float roundTime = 60;
    public float rainIncrease;
    public Player[] players;
    public Color[] placementColors;
    public GameObject ghostArmPrefab;
    public ParticleSystem rain;
    public RectTransform wellWater;
    public Material missMaterial;
    public GameObject restartButton;

    /// <summary>
    /// Arms are added in groups of players.Length, one per player in player order, so within the
    /// front group index i belongs to player i.
    /// </summary>
    private List<Transform> ghostArms;
    public AudioClip thunder;
    public AudioClip rainSound;
    private float roundTimer;
    private float spawnTimer;
    private bool running;
    private bool ended;
    private int currentPlace;
    private int[] placementList;

    // Use this for initialization
    void Start()
    {
        ghostArms = new List<Transform>();
        // A negative start delays the first spawn: with spawnRate 2 it comes after 3 + 2 = 5
        // seconds.
        spawnTimer = -3; // 3 seconds spawn delay at the start
        running = true;
        ended = false;
        // This is one above the worst place (players.Length - 1), so the reveal counts down from
        // last place.
        currentPlace = players.Length;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (!running)
        {
            // "Start" must be defined as an input button. Scene 1 is reloaded for a new round.
            if (Input.GetButtonDown("Start"))
                SceneManager.LoadScene(1);
        }
        else
        {
            // Wells water
            if (roundTime <= 30)
                wellWater.localScale = new Vector3(wellWater.localScale.x, Mathf.Lerp(wellWater.localScale.y, 1, Time.deltaTime * 0.075f), 1);

            // Check if any of the arms are at button, Check the arm closest to button only
            if (ghostArms.Count > 0)
            {
                // All arms of a group spawn together at the same height, so the first arm crossing
                // y = 0 stands for the whole group.
                if (ghostArms[0].position.y < 0)
                {
                    // Both hands are compared by squared distance, so hitAccuracy 0.25 accepts
                    // hands within 0.5 units of the target.
                    for (int i = 0; i < players.Length; i++)
                    {
                        // Check accuracy of arms against players arms
                        if ((players[i].leftHand.position - ghostArms[i].FindChild("LeftArm/LeftHand").position).sqrMagnitude < hitAccuracy)
                        {
                            if ((players[i].rightHand.position - ghostArms[i].FindChild("RightArm/RightHand").position).sqrMagnitude < hitAccuracy)
                            {
                                // They are both on button, hit!
                                players[i].Hit(score);
                                // Destroy this arm
                                Destroy(ghostArms[i].gameObject);
                                // Continue enumerating
                                continue;
                            }
                        }

                        // If we get here, this arms is a miss
                        // Set arm to "miss material"
                        players[i].Miss();
                        // Missed arms keep falling, and GhostArm destroys them below y = -30.
                        ghostArms[i].GetComponent<GhostArm>().SetMaterial(missMaterial);
                    }
                    // Drops the whole front group, hit or missed, so the next group moves to index
                    // 0.
                    ghostArms.RemoveRange(0, players.Length);
                }
            }
            else
            {
                // After time runs out, the game waits until every arm in flight has been judged.
                if (ended)
                {
                    FinishGame();
                    return;
                }
            }

            if (!ended)
            {
                // Update game timer
                roundTimer += Time.deltaTime;
                // Subtracting 1 instead of resetting keeps the leftover fraction, so ticks stay
                // one second apart on average.
                if (roundTimer >= 1)
                {
                    // roundTime drops by exactly 1, so the == checks below match only if it starts
                    // at a whole number.
                    roundTime -= 1;
                    roundTimeText.text = roundTime.ToString("00");
                    roundTimer -= 1;

                    // Increase spawn rate at certain intervals
                    if (roundTime == 45)
                    {
                        spawnRate = 2.0f;
                    }
                    else if (roundTime == 30)
                    {
                        spawnRate = 1.5f;
                        // Play thunder
                        GetComponent<AudioSource>().PlayOneShot(thunder);
                    }
                    else if (roundTime == 15)
                    {
                        spawnRate = 1;
                        // Play rain
                        GetComponent<AudioSource>().Play();
                    }

                    // Rain and Wells water
                    if (roundTime <= 30)
                    {
                        // Rain thickens by rainIncrease every second from 30 seconds left to the
                        // end.
                        rain.emissionRate += rainIncrease;
                    }


                    // End game
                    if (roundTime <= 0)
                    {
                        // Stops the clock and spawning. Arms already falling are still judged
                        // before FinishGame runs.
                        ended = true;
                        // If theres no ghost arms left then end now
                        if (ghostArms.Count == 0)
                            FinishGame();
                    }
                }

                // Spawner timer
                if (!ended)
                {
                    spawnTimer += Time.deltaTime;
                    // Compares against the current spawnRate, so a lowered rate takes effect from
                    // the next spawn.
                    if (spawnTimer > spawnRate)
                    {
                        // Spawn arm
                        spawnTimer = 0;
                        AddGhostArm();
                    }
                }
            }
        }
    }

    void AddGhostArm()
    {
        // The left arm angle runs from 80 to 260 degrees and the right from -80 to 100,
        // counterclockwise from +x.
        float leftZ = Random.Range(80f, 260f);
        float rightZ = Random.Range(-80f, 100f);

        // Calculate the end positions for the hands
        Vector3 leftTarget = new Vector3((Mathf.Cos(leftZ * Mathf.Deg2Rad) * armLength), (Mathf.Sin(leftZ * Mathf.Deg2Rad) * armLength), 0);
        // Each hand sits on a circle of radius armLength: 180 degrees gives (-5.5, 0, 0) and 0
        // degrees gives (5.5, 0, 0).
        Vector3 rightTarget = new Vector3((Mathf.Cos(rightZ * Mathf.Deg2Rad) * armLength), (Mathf.Sin(rightZ * Mathf.Deg2Rad) * armLength), 0);

        // Spawn for all players
        for (int i = 0; i < players.Length; i++)
        {
            // Create new ghost arm
            GameObject newArm = Instantiate(ghostArmPrefab, new Vector3(players[i].transform.position.x, 30, 0), Quaternion.identity) as GameObject;
            // Arms are added in player order, which the judging loop in Update relies on.
            ghostArms.Add(newArm.transform);

            // Set arms/hand target positions
            newArm.transform.FindChild("LeftArm/LeftHand").localPosition = leftTarget;
            newArm.transform.FindChild("RightArm/RightHand").localPosition = rightTarget;

            // Set line target positions
            newArm.transform.FindChild("LeftArm").GetComponent<LineRenderer>().SetPosition(1, leftTarget);
            // Point 1 of each line is its far end, kept on the hand.
            newArm.transform.FindChild("RightArm").GetComponent<LineRenderer>().SetPosition(1, rightTarget);
        }
    }

    /// <summary>
    /// Ranks the players and starts the reveal once ghostArms is empty after time runs out.
    /// </summary>
    void FinishGame()
    {
        running = false;
        roundTimeText.gameObject.SetActive(false);

        // Get the highest score
        placementList = new int[players.Length];
        for (int i = 0; i < placementList.Length; i++)
        {
            // Number of players who have a score greater than me
            placementList[i] = 0;

            // Place is the number of players with a strictly higher score, so ties share a place:
            // scores 50, 30, 30 give 0, 1, 1, and place 2 stays empty.
            int myScore = players[i].GetScore();
            for (int j = 0; j < placementList.Length; j++)
            {
                if (i != j)
                {
                    if (myScore < players[j].GetScore())
                    {
                        placementList[i]++;
                    }
                }
            }
        }


        // Invoke RevealPos method
        Invoke("RevealPos", 2);
    }

    /// <summary>
    /// Reveals every player at place currentPlace, then moves one place up. Empty places are
    /// skipped at once, while filled ones wait 2 seconds. The restart button appears after place 0.
    /// </summary>
    void RevealPos()
    {
        bool revealed = false;
        for (int i = 0; i < placementList.Length; i++)
        {
            if (placementList[i] == currentPlace)
            {
                revealed = true;
                // placementColors needs at least players.Length entries.
                players[i].SetPlacement(placementList[i], placementColors[placementList[i]]);
            }
        }
        currentPlace--;

        if (revealed)
        {
            if (currentPlace >= 0)
                Invoke("RevealPos", 2);
            else
                restartButton.SetActive(true);
        }
        else
        {
            if (currentPlace >= 0)
                RevealPos();
            else
                restartButton.SetActive(true);
        }
    }
}

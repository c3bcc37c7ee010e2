/*
 * Assembles in code the objects the scripts need for one round: texts for score, timer and win
 * message, a GameManager with three music sources and two banners, two keyboard players, two
 * valued words and a target. Each GameObject joins the active scene when it is constructed, so the
 * constructor has to run after SceneManager.LoadScene, which would drop anything made earlier.
 * Engine.Frame then calls Awake and Start in the order the behaviours were added here. NewPlayer
 * and NewWord hold the per-object setup, and NewWord is public so a test can add more words.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Prototype scene built in code, as its scene file would hold it: the UI object set up before
/// the GameManager object, two players, a positive and a negative word and a word target.
/// </summary>
public class Prototype
{
    // The build settings' scene list: GameManager goes back to MainMenu from build index 5.
    public static readonly string[] buildScenes = { "MainMenu", "Prototype", "Level2", "Level3", "Level4", "Level5" };

    public UI ui;
    public GameManager gameManager;
    public GameObject player1, player2, goodWord, badWord, target;

    public Prototype(float roundTime)
    {
        // One Text is created here and handed to both UI and GameManager, so both hold the same
        // score object.
        Text scoreText = NewText("Score");
        ui = new GameObject("UI").AddComponent<UI>();
        ui.scoreText = scoreText;
        ui.timerText = NewText("Timer");
        ui.winText = NewText("Win");
        // The win message starts inactive, so Engine.Frame skips it and scene searches do not find
        // it until something shows it.
        ui.winText.gameObject.SetActive(false);

        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // The round length comes from the caller: the example passes 3 seconds and the tests pass
        // 5.
        gameManager.totalRoundTime = roundTime;
        gameManager.scoreText = scoreText;
        gameManager.originalMusic = new GameObject("Original music").AddComponent<AudioSource>();
        gameManager.devilMusic = new GameObject("Devil music").AddComponent<AudioSource>();
        gameManager.angelMusic = new GameObject("Angel music").AddComponent<AudioSource>();
        gameManager.angelWin = new GameObject("Angel banner");
        gameManager.evilWin = new GameObject("Devil banner");

        // Player1 starts at x = -6 on A/D/W/S and Player2 at x = 6 on the arrow keys. The words
        // sit between them at -3 and 3.
        player1 = NewPlayer("Player1", -6f, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S);
        player2 = NewPlayer("Player2", 6f, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);
        goodWord = NewWord("Kindness", 3, new Vector3(-3f, 0f, 0f));
        badWord = NewWord("Greed", -2, new Vector3(3f, 0f, 0f));

        target = new GameObject("Word target");
        target.transform.position = new Vector3(0f, 4f, 0f);
        target.AddComponent<Collider>();
        target.AddComponent<WordTarget>().lockParticle = new GameObject("Lock particles");
    }

    static Text NewText(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    static GameObject NewPlayer(string tag, float x, KeyCode left, KeyCode right, KeyCode jump, KeyCode throwKey)
    {
        GameObject player = new GameObject(tag);
        // The tag is the same string as the name, so Player1 and Player2 can also be found by tag.
        player.tag = tag;
        player.transform.position = new Vector3(x, 0f, 0f);
        // Turned so that Movementv2's Translate takes the right key along +x.
        player.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        player.AddComponent<Collider>();

        Movementv2 movement = player.AddComponent<Movementv2>();
        movement.m_LeftKey = left;
        movement.m_RightKey = right;
        movement.m_JumpKey = jump;
        movement.m_JumpForce = 300f;
        movement.m_MaxSpeed = 10f;
        movement.m_TimeToMaxSpeed = 0.2f;
        movement.m_TimeToZero = 0.1f;
        movement.m_FallMultiplier = 2.5f;
        movement.m_LowMultiplier = 2f;
        movement.respawnParticles = new GameObject("Respawn particles");
        movement.jumpParticles = new GameObject("Jump particles");
        movement.landParticles = new GameObject("Land particles");
        movement.runParticles = new GameObject("Run particles");
        // Both sounds sit on the player itself, so GetComponent<AudioSource> on the player gives
        // jumpSound, the first one added.
        movement.jumpSound = player.AddComponent<AudioSource>();
        movement.respawnSound = player.AddComponent<AudioSource>();
        movement.animator = player.AddComponent<Animator>();

        InventoryController inventory = player.AddComponent<InventoryController>();
        inventory.m_WordHoldPosition = new GameObject("Hold point");
        inventory.m_WordHoldPosition.transform.parent = player.transform;
        // The rotation is about y only, so this offset stays straight up: a player at (-6, 0, 0)
        // holds its word at (-6, 1.5, 0).
        inventory.m_WordHoldPosition.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        inventory.m_ThrowKey = throwKey;
        inventory.m_ThrowForce = 500f;
        return player;
    }

    public static GameObject NewWord(string name, int value, Vector3 position)
    {
        GameObject word = new GameObject(name);
        word.tag = "Word";
        word.transform.position = position;
        // Rotation and z are frozen, which keeps a thrown word in the x-y plane of the level.
        word.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        word.AddComponent<Collider>();
        // The sign of the value marks the word: Kindness carries +3 and Greed carries -2.
        word.AddComponent<Word>().value = value;
        return word;
    }
}

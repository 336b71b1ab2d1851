/*
 * Drives the game's scene flow and survives scene loads through DontDestroyOnLoad. Menu methods
 * play a confirmation sound, fire Animator triggers and load scenes through SceneLoader. Loading
 * the hive passes StartGame as the callback, and StartGame subscribes to RoomManager events before
 * starting grid generation. Once generation finishes the player is spawned in the current room,
 * and on every room change the player is placed just inside the entry door. It also turns the
 * remaining share of bees into a hive damage level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//Class made to be the point of entry calling the singleton objects(For example the Room manager)
public class GameController : MonoBehaviour
{
    //Cash variables
    RoomManager roomManager;

    PlayerController playerController;
    private Animator animator;

    [SerializeField]
    bool immediateStart;

    [SerializeField]
    AudioClip menuValidateSfx;

    [SerializeField]
    AudioSource musicPlayer;

    private int numberOfBeezLeft;

    /// <summary>
    /// The float cast avoids integer division: 150 of 200 gives 0.75, where int division would give
    /// 0.
    /// </summary>
    private float hiveSurvivalPercents => (float)numberOfBeezLeft / startNumberOfBeez;
    public HiveDamageLevel HiveDamageLevel
    {
        get
        {
            // The thresholds are strict: 90 left (0.45) is HighDamage, 140 (0.7) is MidDamage, and
            // exactly 150 (0.75) already counts as Clean.
            if (hiveSurvivalPercents < 0.5f)
            {
                return HiveDamageLevel.HighDamage;
            }
            else if (hiveSurvivalPercents < 0.75f)
            {
                return HiveDamageLevel.MidDamage;
            }

            return HiveDamageLevel.Clean;
        }
    }
    static UnityAction cd;
    int startNumberOfBeez = 200;

    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            return animator;
        }
    }

    private RoomManager RoomManager
    {
        get
        {
            if (roomManager == null)
            {
                roomManager = FindObjectOfType<RoomManager>();
            }

            return roomManager;
        }
    }

    private PlayerController PlayerController
    {
        get
        {
            if (playerController == null)
            {
                playerController = FindObjectOfType<PlayerController>();
            }

            return playerController;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        numberOfBeezLeft = startNumberOfBeez;
    }

    public void StartGame()
    {
        Animator.SetTrigger("StartGame");

        // The handlers are attached before InitGrid so that a completion raised during generation
        // still reaches them.
        RoomManager.OnGenerationFinished += OnGenerationFinishedCb;
        RoomManager.OnNewRoomEntered += OnNewRoomEnteredCb;
        RoomManager.InitGrid();
    }

    private void OnGenerationFinishedCb()
    {
        // Detaches itself so the player is spawned only once per StartGame.
        RoomManager.OnGenerationFinished -= OnGenerationFinishedCb;

        PlayerController.GeneratePlayerOnRoom(roomManager.CurrentRoom);
    }

    void OnNewRoomEnteredCb(Room _newRoom, HexDirection _entryDirection)
    {
        var door = _newRoom.GetDoorFromDirection(_entryDirection);
        // Places the player 4 units back along the entry door's forward axis.
        PlayerController.TeleportToPosition(door.transform.position - door.transform.forward * 4f);

        _newRoom.SetAbeilleSpawnLocation(_entryDirection);
    }

    public void InitGame()
    {
        if (immediateStart)
        {
            GetComponent<AudioSource>().PlayOneShot(menuValidateSfx);
            musicPlayer.Play();
            Animator.SetTrigger("GameInitialized");

            SceneLoader.LoadScene("MainMenu1", null, "Intro");
        }
    }

    public void InitIntro()
    {
        GetComponent<AudioSource>().PlayOneShot(menuValidateSfx);

        SceneLoader.LoadScene("Intro", () =>
        {
            Debug.Log(string.Empty);
        });
    }

    void WaitForEndOfIntro()
    {
        Animator.SetTrigger("IntroFinished");
    }

    private void LoadGame()
    {
        SceneLoader.LoadScene("TheHive", StartGame, "MainMenu1");
    }

    public void StartMainMenuAnimation()
    {
        FindObjectOfType<AnimationLobby_Executor>().Launch_MainMenuAnimation();
        // Invoke finds LoadGame by its name string, so renaming that method silently stops this
        // ten-second delayed load.
        Invoke("LoadGame", 10f); //Temporaire
    }
}

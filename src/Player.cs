/*
 * Tracks the honey doses the player collects and turns the running count into a bottle fill level,
 * read through HoneyLevel. HoneyUp updates the level, asks PlayerMovement to refresh its
 * animation, then reports the new total to OnHoneyScoreChanged listeners. When PlayerMovement
 * reports death, the weapon is switched off.
 */
using UnityEngine.Events;
using UnityEngine;

public class Player : MonoBehaviour
{
    public UnityAction<int> OnHoneyScoreChanged; // new value of numberOfHoneyDosesCollected

    [SerializeField]
    private HoneyLevel honeyLevel;
    public HoneyLevel HoneyLevel => honeyLevel;

    private int numberOfHoneyDosesCollected;
    private int honeyDosesPerBottle = 3;

    private void Start()
    {
        PlayerMovement playerMovement = GetComponent<PlayerMovement>();
        playerMovement.OnPlayerDied += OnPlayerDiedCb;
    }

    private void OnPlayerDiedCb()
    {
        GetComponent<PlayerWeapon>().Deactivate();
    }

    public void HoneyUp()
    {
        numberOfHoneyDosesCollected++;
        // The level cycles with the count: with 3 doses per bottle, dose 1 gives Medium, dose 2
        // gives Full, dose 3 gives Empty again, and dose 4 gives 4 % 3 = 1, so Medium.
        int modulo = numberOfHoneyDosesCollected % honeyDosesPerBottle;
        switch (modulo)
        {
            case 0:
                honeyLevel = HoneyLevel.Empty;
                break;
            case 1:
                honeyLevel = HoneyLevel.Medium;
                break;
            case 2:
                honeyLevel = HoneyLevel.Full;
                break;
            default:
                throw new System.Exception("remainder not handler");
        }

        PlayerMovement playerMovement = GetComponent<PlayerMovement>();
        playerMovement.UpdateAnim();
        
        if (OnHoneyScoreChanged != null)
        {
            OnHoneyScoreChanged.Invoke(numberOfHoneyDosesCollected);
        }
    }
}

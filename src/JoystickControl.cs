/*
 * Each frame, while controlsAreActive is set, turns the left stick into player movement. A push
 * beyond the dead zone moves the child PlayerMovement, and otherwise it is told to stop. The
 * InputsController comes from GlobalDispenser and the PlayerMovement from this object's children,
 * both fetched on first use.
 */
using UnityEngine;

public class JoystickControl : MonoBehaviour
{
    [SerializeField] bool controlsAreActive;

    InputsController inputsController;

    private InputsController InputsController
    {
        get
        {
            if (inputsController == null)
            {
                inputsController = GlobalDispenser.InputsController;
            }

            return inputsController;
        }
    }

    PlayerMovement playerMovement;

    private PlayerMovement PlayerMovement
    {
        get
        {
            if (playerMovement == null)
            {
                playerMovement = GetComponentInChildren<PlayerMovement>();
            }

            return playerMovement;
        }
    }

    public void Update()
    {
        if (controlsAreActive)
        {
            CheckMovement();
        }
    }



    void CheckMovement()
    {
        if (InputsController.IsPushingLeftStick)
        {
            Vector3 direction = InputsController.LeftStick;
            float sqrMagnitude = direction.sqrMagnitude;

            // Only lengths above 1 are scaled down: (1, 0, 1), with squared length 2, becomes
            // about (0.71, 0, 0.71), while smaller pushes keep their partial speed.
            if (sqrMagnitude > 1f)
            {
                direction /= direction.magnitude; // Normalizing input so player cannot go faster on "diagonals"
            }

            PlayerMovement.Move(direction);
        }
        else
        {
            PlayerMovement.Stop();
        }
    }
}

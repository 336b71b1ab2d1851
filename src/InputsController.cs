/*
 * Reads one player's gamepad through Unity's legacy Input axes. Awake builds every axis and button
 * name from the player slot's integer value. Update samples both sticks raw each frame into vector
 * properties, and the button names are exposed for reading through Input. The left stick can also
 * be rotated by the main camera's yaw so that movement follows the view.
 */
using UnityEngine;

public class InputsController : MonoBehaviour
{
    [SerializeField] private PlayerInputSlot playerSlot;

    /// <summary>
    /// Compared with the squared stick length, so a value of 0.04 requires a deflection above 0.2.
    /// </summary>
    [SerializeField, Range(0, .2f)] private float stickThreshold;

    string leftStickH;
    string leftStickV;
    string rightStickH;
    string rightStickV;

    public Vector3 LeftStick { get; private set; }
    public Vector3 LeftStickXY { get; private set; }

    public Vector3 CorrectedLeftStick => CorrectStickAngleFromCamera(LeftStick);

    public Vector3 RightStick { get; private set; }

    /// <summary>
    /// The button and trigger properties hold input names, not their pressed state.
    /// </summary>
    public string LeftTrigger { get; private set; }

    public string RightTrigger { get; private set; }

    public string LeftBumper { get; private set; }

    public string RightBumper { get; private set; }

    public bool IsPushingLeftStick => LeftStick.sqrMagnitude > stickThreshold;

    public bool IsPushingRightStick => RightStick.sqrMagnitude > stickThreshold;

    public string ButtonA { get; private set; }
    public string ButtonB { get; private set; }
    public string ButtonX { get; private set; }
    public string ButtonY { get; private set; }

    public string Start { get; private set; }
    public string Select { get; private set; }

    protected void Awake()
    {
        SetAxisNamesForPlayer();
    }

    void Update()
    {
        GetSticksInput();
    }

    public Vector3 CorrectStickAngleFromCamera(Vector3 _direction)
    {
        float cameraHorizontalAngle = Camera.main.transform.eulerAngles.y;
        // Rotates by yaw only: with the camera at 90°, a forward push of (0, 0, 1) becomes (1, 0,
        // 0).
        return Quaternion.Euler(0, cameraHorizontalAngle, 0) * _direction;
    }

    void GetSticksInput()
    {
        float leftHorizontalStick = Input.GetAxisRaw(leftStickH);
        float leftVerticalStick = Input.GetAxisRaw(leftStickV);

        LeftStick = new Vector3(leftHorizontalStick, 0f, leftVerticalStick);
        // The XY form puts vertical onto -y, so a push that gives +z in LeftStick gives -y here.
        LeftStickXY = new Vector3(leftHorizontalStick, -leftVerticalStick, 0);

        float rightHorizontalStick = Input.GetAxisRaw(rightStickH);
        float rightVerticalStick = Input.GetAxisRaw(rightStickV);

        RightStick = new Vector3(rightHorizontalStick, 0f, rightVerticalStick);
    }

    void SetAxisNamesForPlayer()
    {
        // A slot whose value is 1 yields LeftStickH_P1, and each such name must exist in the Input
        // Manager or GetAxisRaw fails.
        leftStickH = $"LeftStickH_P{(int)playerSlot}";
        leftStickV = $"LeftStickV_P{(int)playerSlot}";
        rightStickH = $"RightStickH_P{(int)playerSlot}";
        rightStickV = $"RightStickV_P{(int)playerSlot}";
        LeftTrigger = $"LeftTrigger_P{(int)playerSlot}";
        RightTrigger = $"RightTrigger_P{(int)playerSlot}";
        LeftBumper = $"LeftBumper_P{(int)playerSlot}";
        RightBumper = $"RightBumper_P{(int)playerSlot}";
        ButtonA = $"ButtonA_P{(int)playerSlot}";
        ButtonB = $"ButtonB_P{(int)playerSlot}";
        ButtonX = $"ButtonX_P{(int)playerSlot}";
        ButtonY = $"ButtonY_P{(int)playerSlot}";
        Select = $"Select_P{(int)playerSlot}";
        Start = $"Start_P{(int)playerSlot}";
    }
}

/*
 * Aims the gun with the right stick and fires projectiles. Each frame, if the stick is pushed past
 * the dead zone, the gun turns toward the stick direction, its sprite is mirrored when aiming
 * left, and a fire press spawns a Projectile at the muzzle, plays a random shot sound and tells
 * the gun it shot. Player calls Deactivate on death to hide the gun.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    [SerializeField]
    private Gun gun;

    [SerializeField]
    private Projectile projectilePrefab;
    [SerializeField]
    private Transform mirrorRef;

    [SerializeField]
    private List<AudioClip> gunShootSfx;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index runs from 0 to Count - 1; the
    /// list must not be empty.
    /// </summary>
    private AudioClip randomShootSfx => gunShootSfx[Random.Range(0, gunShootSfx.Count)];

    private AudioSource audioSource;

    private InputsController inputs;

    float rotateThreshold = 0.1f;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        inputs = GlobalDispenser.InputsController;
        // Awake applies the same look-then-turn pair as Update, aiming along +X so the gun faces
        // right before any input.
        gun.transform.LookAt(gun.transform.position + Vector3.right);
        gun.transform.Rotate(0, -90, 0);
    }

    private void Update()
    {
        // Squared length avoids a square root: 0.1 here means a stick tilt above about 0.32.
        // Aiming and firing both need it, so nothing fires with the stick centred.
        if (inputs.RightStick.sqrMagnitude > rotateThreshold)
        {
            gun.transform.LookAt(gun.transform.position + inputs.RightStick);
            gun.transform.Rotate(0, -90, 0);
            // Normalises the yaw into 0 to 360; outside 90 to 270 the gun points right and the
            // sprite is left unflipped, otherwise mirrored on Y.
            float angle = (gun.transform.eulerAngles.y + 360) % 360;
            bool isFacingRight = angle < 90 || angle > 270;
            mirrorRef.localScale = isFacingRight ? Vector3.one : new Vector3(1, -1, 1);

            // GetButtonDown is true only on the frame of the press, so holding a button fires
            // once.
            bool wasPressed = Input.GetButtonDown(inputs.RightBumper) || Input.GetButtonDown(inputs.RightTrigger) || Input.GetButtonDown(inputs.ButtonA);

            if (wasPressed)
            {
                Vector3 position = gun.MuzzlePosition;
                Quaternion rotation = gun.transform.rotation;

                Projectile projectile = Instantiate(projectilePrefab, position, rotation, Dispenser.ProjectileHolder);
                projectile.InitWithDirection(inputs.RightStick.normalized);
                audioSource.PlayOneShot(randomShootSfx);
                gun.Shoot();
            }
        }
    }

    public void Deactivate()
    {
        gun.gameObject.SetActive(false);
    }
}

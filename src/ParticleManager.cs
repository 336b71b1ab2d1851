using UnityEngine;

/// <summary>
/// Plays the scene's particle effects where they happen.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem shootCollisionParticles;

    public void Trigger_ShootCollision(Vector3 _position)
    {
        shootCollisionParticles.transform.position = _position;
        shootCollisionParticles.Play();
    }
}

/*
 * Runs one honey source that the player harvests by standing in its trigger and holding
 * ButtonY_P1. Holding fills the second Image by 0.01 per stay callback and releasing drains it;
 * reaching full collects the honey once, raising OnMielCollected, switching the animator to Vide
 * and playing the collect sound. Leaving resets the fill and restores the Plein animation if honey
 * remains.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SourceMiel : MonoBehaviour
{
    public UnityAction OnMielCollected;

    private SourceMielEtat sourceMielEtat;

    [SerializeField]
    private AudioClip honeyCollected;

    private Animator animator;
    /// <summary>
    /// images[1] is the second Image from GetComponentsInChildren, which checks this object first
    /// and then its children; at least two are required.
    /// </summary>
    private Image[] images;
    private bool hasHoneyLeft = true;

    private void Awake()
    {
        images = GetComponentsInChildren<Image>();
        animator = GetComponentInChildren<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponentInChildren<Player>();
        if (player != null)
        {
            animator.SetTrigger("ReadyToHarvest");
        }
    }

    public void SetSourceMielEtat(SourceMielEtat _etat)
    {
        sourceMielEtat = _etat;

        // States other than the three listed are stored but fire no trigger.
        switch (_etat)
        {
            case SourceMielEtat.Vide:
            animator.SetTrigger("Vide");
            break;

            case SourceMielEtat.Plein:
            animator.SetTrigger("Plein");
            break;

            case SourceMielEtat.Remplissage:
            animator.SetTrigger("Remplissage");
            break;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        Player player = other.GetComponentInChildren<Player>();
        if (player != null)
        {
            if (Input.GetButton("ButtonY_P1"))
            {
                if (FillJar())
                {
                    MielCollecte();
                }
            }
            else
                EmptyJar();
        }
    }

    bool FillJar()
    {
        // Unity clamps fillAmount to 0..1, so about 100 held callbacks reach 1 and later ones keep
        // returning true; the flag in MielCollecte stops repeats.
        images[1].fillAmount += 0.01f;
        return images[1].fillAmount == 1f;
    }

    void EmptyJar()
    {
        images[1].fillAmount -= 0.01f;
    }

    void MielCollecte()
    {
        if (hasHoneyLeft)
        {
            // The flag is cleared before the event fires, so the source pays out one dose in
            // total.
            hasHoneyLeft = false;
            if (OnMielCollected != null)
            {
                OnMielCollected.Invoke();
            }
            animator.SetTrigger("Vide");
            GetComponent<AudioSource>().PlayOneShot(honeyCollected);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Player player = other.GetComponentInChildren<Player>();
        if (player != null)
        {
            if (hasHoneyLeft)
            {
                animator.SetTrigger("Plein");
            }
            images[1].fillAmount = 0f;
        }
    }
}

using TMPro;
using UnityEngine;

/// <summary>
/// Shows the player's running total of honey doses on its label.
/// </summary>
public class HoneyUIManager : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro honeyLabel;

    public void Init()
    {
        Player player = FindObjectOfType<Player>();
        player.OnHoneyScoreChanged += OnHoneyScoreChangedCb;
        OnHoneyScoreChangedCb(0);
    }

    private void OnHoneyScoreChangedCb(int _numberOfHoneyDoses)
    {
        honeyLabel.text = _numberOfHoneyDoses.ToString();
    }
}

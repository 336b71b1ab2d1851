/*
 * Checks honey collection at the source in the start room, and the bottle's level and label after
 * each dose.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HoneyTests
{
    [Fact]
    public void HoldingButtonYInASourceCollectsHoneyOnce()
    {
        Hive.Enter();
        var source = Hive.Room(new Vector2Int(2, 0)).GetComponentInChildren<SourceMiel>();
        var fill = source.GetComponentsInChildren<Image>()[1];
        Game.Play("60 LeftStickH_P1=0.7071 LeftStickV_P1=0.7071");

        Game.Play("50 ButtonY_P1");
        // The last argument rounds to one decimal place: holding Y for 50 frames fills half, 20
        // frames released drain it to about 0.3, and 90 more held frames fill it to 1.
        Assert.Equal(0.5f, fill.fillAmount, 1);
        Game.Play("20");
        Assert.Equal(0.3f, fill.fillAmount, 1);
        Game.Play("90 ButtonY_P1");
        Assert.Equal(1f, fill.fillAmount);
        var player = Hive.Player;
        Assert.Equal(HoneyLevel.Medium, player.HoneyLevel);
        Assert.Equal("idle_medium", Game.AnimationName(player.GetComponent<PlayerMovement>().spineAnimationState));
        Assert.True(player.GetComponent<PlayerMovement>().spineAnimationState.GetCurrent(0).Loop);
        Assert.Equal("1", Game.HoneyLabel.text);
        Assert.Contains("Vide", source.GetComponent<Animator>().triggers);
        Assert.Equal("HoneyCollected", source.GetComponent<AudioSource>().played.Single().name);

        // Leaving resets the fill to 0, and filling it again afterwards leaves the label at 1, so
        // a source yields honey only once.
        Game.Play("10 LeftStickH_P1=-1");
        Assert.Equal(0f, fill.fillAmount);
        Game.Play("10 LeftStickH_P1=1");
        Game.Play("110 ButtonY_P1");
        Assert.Equal(1f, fill.fillAmount);
        Assert.Equal("1", Game.HoneyLabel.text);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void EachDoseMovesTheBottleLevelAndTheLabel()
    {
        Hive.Enter();
        var player = Hive.Player;
        // The level goes Medium, Full, Empty, Medium while the label keeps counting doses from 1
        // to 4.
        var levels = new[] { HoneyLevel.Medium, HoneyLevel.Full, HoneyLevel.Empty, HoneyLevel.Medium };
        for (int i = 0; i < levels.Length; i++)
        {
            player.HoneyUp();
            Assert.Equal(levels[i], player.HoneyLevel);
            Assert.Equal((i + 1).ToString(), Game.HoneyLabel.text);
        }
        Game.Play("5 LeftStickH_P1=1");
        Assert.Equal("walk_medium", Game.AnimationName(player.GetComponent<PlayerMovement>().spineAnimationState));
    }
}

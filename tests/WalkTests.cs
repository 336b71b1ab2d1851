/*
 * Runs one player through four scripted input sequences and checks position, animation name and
 * sprite facing after each. The cases are full right stick, diagonal left-up, a small stick value,
 * and right stick after death. Each case measures from where the previous one left the player.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class WalkTests
{
    static string Animation(Player _player) => Game.AnimationName(_player.GetComponent<PlayerMovement>().spineAnimationState);

    /// <summary>
    /// The test expects this scale to be (1,1,1) after moving right and (-1,1,1) after moving left.
    /// </summary>
    static Vector3 Mirror(Player _player) => _player.transform.GetChild(0).localScale;

    [Fact]
    public void LeftStickWalksAtPlayerSpeedAndDeadZoneStops()
    {
        Hive.Enter();
        var player = Hive.Player;
        var start = player.transform.position;
        Game.Play("10 LeftStickH_P1=1");
        Assert.Equal(2f, player.transform.position.x - start.x, 3);
        Assert.Equal("walk_empty", Animation(player));
        Assert.Equal(Vector3.one.ToString(), Mirror(player).ToString());

        start = player.transform.position;
        Game.Play("10 LeftStickH_P1=-1 LeftStickV_P1=1");
        // The diagonal input must cover the same 2 units as the straight one, not about 2.83.
        Assert.Equal(2f, Vector3.Distance(start, player.transform.position), 3);
        Assert.Equal(new Vector3(-1, 1, 1).ToString(), Mirror(player).ToString());

        start = player.transform.position;
        // A stick value of 0.1 must produce neither movement nor the walk animation.
        Game.Play("10 LeftStickH_P1=0.1");
        Assert.Equal(start.ToString(), player.transform.position.ToString());
        Assert.Equal("idle_empty", Animation(player));

        // After Die, stick input must leave the position unchanged.
        player.GetComponent<PlayerMovement>().Die();
        Game.Play("10 LeftStickH_P1=1");
        Assert.Equal(start.ToString(), player.transform.position.ToString());
        Assert.Equal("die_empty", Animation(player));
        Assert.Equal(0, Engine.Exceptions);
    }
}

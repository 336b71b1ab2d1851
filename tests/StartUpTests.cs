/*
 * Follows start-up scene by scene: Intro first, then MainMenu1 with the validate sound after A,
 * the lobby after a second A, and TheHive with six rooms only after 500 frames, not after 480.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void ButtonALoadsTheMenuThenTheLobbyLeadsToTheHive()
    {
        Game.Build(1);
        Assert.Equal(new[] { "Boot", "Intro" }, Engine.LoadedScenes);
        var controller = Object.FindObjectOfType<GameController>();

        Game.Play("5 ButtonA_P1");
        Assert.Equal(new[] { "Boot", "MainMenu1" }, Engine.LoadedScenes);
        Assert.Equal("MainMenu", Engine.StateOf(controller.GetComponent<Animator>()));
        Assert.Contains(controller.GetComponent<AudioSource>().played, clip => clip != null && clip.name == "MenuValidate");
        // The controller's first child holds an AudioSource that has been started with Play.
        Assert.True(controller.transform.GetChild(0).GetComponent<AudioSource>().isPlaying);

        Game.Play("1");
        Game.Play("5 ButtonA_P1");
        var lobby = Object.FindObjectOfType<AnimationLobby_Executor>();
        Assert.Equal("Lobby", Engine.StateOf(lobby.GetComponent<Animator>()));
        Game.Play("480");
        Assert.Equal(new[] { "Boot", "MainMenu1" }, Engine.LoadedScenes);

        Game.Play("20");
        Assert.Equal(new[] { "Boot", "TheHive" }, Engine.LoadedScenes);
        Assert.Equal("Game", Engine.StateOf(controller.GetComponent<Animator>()));
        Assert.Equal(6, Dispenser.RoomsHolder.childCount);
        Assert.Equal(0, Engine.Exceptions);
    }
}

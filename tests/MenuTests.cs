/*
 * Checks the scenes before the game: the loader, the main menu, and the comics scene with its
 * start comic, end comic and authors screen. It drives them with the same frame and input tokens
 * as the game tests.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void BootLoadsTheMenuAndKeepsTheMusicControl()
    {
        Scenes.Start("loader");
        GameObject music = Find("MusicControl");
        Play("2");
        Assert.Equal("main menu", Scene);
        Assert.Same(music, Find("MusicControl"));
        // The music object survives the scene change as the same instance.
        Assert.False(music.GetComponents<AudioSource>()[0].enabled);
    }

    [Fact]
    public void StartButtonAndPlayButtonOpenTheComics()
    {
        Scenes.Start("main menu");
        // The start button and the Play button both open the comics.
        Play("1 joystick_button_7");
        Assert.Equal("comics", Scene);

        Scenes.Start("main menu");
        Play("1 click:Play");
        Assert.Equal("comics", Scene);
    }

    [Fact]
    public void StartComicLeadsToTheGameOnceASession()
    {
        Scenes.Start("comics");
        Play("2");
        Assert.True(Find("start comic"));
        Assert.False(Find("end comic"));
        Assert.False(Find("authors"));
        Play("1 click:Skip");
        Assert.Equal("game", Scene);

        UnityEngine.SceneManagement.SceneManager.LoadScene("comics");
        Play("2");
        // GameTest resets statics before each test, so the start comic is skipped only within one
        // session.
        Assert.False(Find("start comic"));
    }

    [Fact]
    public void StartComicEndsByItselfIntoTheGame()
    {
        Scenes.Start("comics");
        // The start comic still shows after 499 frames and hands over to the game two frames
        // later.
        Play("499");
        Assert.Equal("comics", Scene);
        Play("2");
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void EndComicTurnsIntoTheAuthorsOnSkip()
    {
        Scenes.Start("comics");
        Play("1");
        Play("1 joystick_button_0");
        UnityEngine.SceneManagement.SceneManager.LoadScene("comics");
        Play("2");
        // Once the start comic is done, reloading the comics shows the end comic instead.
        Assert.True(Find("end comic"));
        Play("1 click:Skip");
        Assert.False(Find("end comic"));
        Assert.True(Find("authors"));
    }
}

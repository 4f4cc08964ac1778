/*
 * Plays the game scene through GameTest input to check the hero: the falling intro and its camera,
 * running, jumping, sitting, pickups, hearts, falling into the pit and the game over buttons. It
 * also checks text sorting layers. Input goes in as frame counts with keys or axes held.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests : GameTest
{
    [Fact]
    public void FallingIntroEndsOnLandingAndTheCameraThenEases()
    {
        EnterGame();
        Play("260");
        // After 260 frames both hero and dog fall at the same fixed speed.
        Assert.Equal(-50f, Hero.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(-50f, Dog.instance.GetComponent<Rigidbody2D>().velocity.y);
        Assert.False(Find("jet_holder"));
        Play("60 a");
        // Steering during the fall switches the camera into fast fall and brings in the jet.
        Assert.True(Camera.inFastFall);
        Assert.True(Find("jet_holder"));
        Assert.Equal(-0.2f, Camera.transform.position.y - Hero.position.y, 3);
        Play("200 a");
        // Holding left stops the hero at x -4, and the dog stays between -4 and 0.
        Assert.Equal(-4f, Hero.position.x);
        Assert.True(Dog.instance.transform.position.x >= -4f && Dog.instance.transform.position.x <= 0f);

        Until(() => !Camera.inFastFall);
        Assert.False(Find("jet_holder"));
        Assert.False(Find("background2"));
        Assert.Equal(0.3f, Hero.position.y, 2);
        Vector3 cam = Camera.transform.position, far = Find("background1").transform.position;
        Play("1");
        Vector3 step = Camera.transform.position - cam;
        Assert.True(step.magnitude > 0.01f);
        // The far background moves half as far as the camera: a camera step of 0.2 up moves it
        // 0.1.
        Assert.Equal(step.y * 0.5f, Find("background1").transform.position.y - far.y, 4);
        // The test waits for the dog to land too before it ends.
        Until(() => Dog.instance.GetComponent<Rigidbody2D>() == null);
    }

    [Fact]
    public void HeroRunsWithinTopSpeedJumpsFromTheGroundOnlyAndSits()
    {
        Land();
        GameObject hero = Hero.gameObject;
        Play("30 d");
        Assert.Equal((int)PlayerAnimationStates.RUN, StateId(hero));
        // Running settles at 3 units per second.
        Assert.Equal(3f, hero.GetComponent<Rigidbody2D>().velocity.x, 3);
        float x = Hero.position.x;
        // An axis token moves the hero like a key.
        Play("20 Horizontal=-1");
        Assert.True(Hero.position.x < x);

        Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
        Play("1 space");
        Play("10");
        Assert.True(Hero.position.y > 0.8f);
        float rising = body.velocity.y;
        Play("1 space");
        // A second jump in the air does not lift the hero again.
        Assert.True(body.velocity.y < rising);
        Until(() => Player.instance.onPlatform);

        Play("5 s");
        Assert.Equal((int)PlayerAnimationStates.SIT, StateId(hero));
        x = Hero.position.x;
        Play("20 s d");
        // Holding right while sitting does not move the hero.
        Assert.Equal(x, Hero.position.x, 3);
        Play("1");
        // After one frame with no input the hero can walk again.
        Play("5 d");
        Assert.True(Hero.position.x > x);
        Play("300 d");
        Assert.True(Hero.position.x > 10.5f);
        Play("100 a");
        Assert.True(Hero.position.x < 9);
    }

    [Fact]
    public void PickUpsAddToTheFoodAndPooCounts()
    {
        Land();
        string poo = Text("drops/poo");
        Play("100 d");
        // Walking right collects all three foods but leaves the poo counters alone.
        Assert.Equal("3", Text("drops/food"));
        Assert.Equal(poo, Text("drops/poo"));
        Assert.Equal(poo, Text("poo_count"));
        Assert.False(Find("banana"));
        Assert.False(Find("cookie"));
        Assert.False(Find("sushi"));
    }

    [Fact]
    public void HeartsAreLostOnDamageAndAddedOnHealing()
    {
        Land();
        Transform hearts = UI("hearts");
        Assert.Equal(5, hearts.GetComponentsInChildren<HeroHPHeart>().Length);
        Player.instance.TakeDamage(2, DamageType.RANGED, Hero.position);
        Assert.True(Find("blood(Clone)"));
        // Lost hearts are marked at once but only removed 30 frames later.
        Assert.Equal(2, hearts.GetComponentsInChildren<HeroHPHeart>().Count(h => h.GetLost()));
        Play("1");
        Assert.True(Hero.Find("art").GetComponent<SpriteRenderer>().material.GetColor("_TintColor").r > 0.9f);
        Play("30");
        Assert.Equal(3, hearts.GetComponentsInChildren<HeroHPHeart>().Length);
        Player.instance.GetHealth(5);
        // Healing is capped at five hearts: 3 plus 5 still shows 5.
        Assert.Equal(5, hearts.GetComponentsInChildren<HeroHPHeart>().Length);
        Assert.False(Find("blood(Clone)"));
    }

    [Fact]
    public void FallingIntoThePitEndsTheGameAndRestartReloads()
    {
        Land();
        Assert.False(UI("game_over").gameObject.activeSelf);
        Until(() => UI("game_over").gameObject.activeSelf, 200, "a");
        // Walking left off the platform drops the hero into the pit within 200 frames.
        Assert.True(Hero.position.y < -5f);
        Assert.Equal((int)PlayerAnimationStates.DEAD, StateId(Hero.gameObject));
        Play("1 joystick_button_7");
        Assert.Equal("game", Scene);
        // Restart puts the hero back at the start of the fall.
        Assert.Equal(150f, Hero.position.y, 1);
    }

    [Fact]
    public void GameOverButtonsReloadTheGameOrOpenTheMenu()
    {
        Land();
        Until(() => UI("game_over").gameObject.activeSelf, 200, "a");
        Play("1 click:Restart");
        Assert.Equal("game", Scene);
        // The second death waits for the fast fall to end after the reload.
        Until(() => !Camera.inFastFall);
        Until(() => UI("game_over").gameObject.activeSelf, 200, "a");
        Play("1 click:Menu");
        Assert.Equal("main menu", Scene);
    }

    [Fact]
    public void TextMeshesDrawOnTheirSortingLayers()
    {
        EnterGame();
        Play("1");
        Renderer phrase = Dog.instance.transform.Find("ray/phrase").GetComponent<Renderer>();
        Assert.Equal("player", phrase.sortingLayerName);
        Assert.Equal(2, phrase.sortingOrder);
        Renderer nooo = UI("NOOO/text").GetComponent<Renderer>();
        Assert.Equal("player", nooo.sortingLayerName);
        Assert.Equal(10, nooo.sortingOrder);
        Assert.Equal("UI", UI("ui_text").GetComponent<Renderer>().sortingLayerName);
    }
}

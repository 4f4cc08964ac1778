/*
 * Drives the game frame by frame through GameTest and checks the dog's life cycle: landing,
 * following the hero, needs that rise and lower its mood, feeding, stroking, playing and its ray,
 * pooping, and the properties panel. Each test enters the game fresh and then waits on conditions
 * with Until instead of fixed frame counts where timing can vary. The dog's private state and the
 * UI are read directly so the assertions can check both behaviour and display.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DogTests : GameTest
{
    static Dog TheDog { get { return Dog.instance; } }

    static DogState State
    {
        // The current state is read by reflection because the field is non-public; if the field is
        // renamed, GetField returns null and every State read throws.
        get { return (DogState)typeof(Dog).GetField("m_currentStateType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TheDog); }
    }

    /// <summary>
    /// Reads the vertical anchor of a need's blinking warning; these tests expect 0 while the
    /// warning shows and -500 while it is parked away.
    /// </summary>
    static float Warning(string need) { return ((RectTransform)UI("dog_properties/" + need + "_blinking")).anchoredPosition.y; }

    /// <summary>
    /// Only the horizontal gap counts, so a dog on another floor can still pass this check.
    /// </summary>
    static float DistanceToHero { get { return Mathf.Abs(TheDog.transform.position.x - Hero.position.x); } }

    static void PickUp(GameObject drop)
    {
        // The walking key is picked once, before the loop: a drop at x 2 with the hero at x 5
        // gives "a" for all 200 frames, and Unity's destroyed-object check ends the loop once the
        // drop is gone.
        Until(() => !drop, 200, drop.transform.position.x < Hero.position.x ? "a" : "d");
    }

    [Fact]
    public void DogLandsPoopsFollowsThePathAndSitsNearTheHero()
    {
        EnterGame();
        Play("100");
        // Right after the game scene loads, the dog has no state yet.
        Assert.Equal(DogState.NONE, State);
        Until(() => TheDog.GetComponent<Rigidbody2D>() == null);
        Assert.Equal(DogState.SIT, State);
        // The landing poop may already have been collected by the hero, so either outcome is
        // accepted.
        Assert.True(Find("poop(Clone)") || Player.countPoo == 1);

        Until(() => !Camera.inFastFall);
        // Waiting for the fast fall to end first keeps the walk from being part of the fall.
        Play("80 d");
        Assert.Equal(DogState.FOLLOW, State);
        Assert.Equal(0.3f, TheDog.transform.position.y, 2);
        // With the hero standing still, the dog must catch up and sit within 500 frames.
        Until(() => State == DogState.SIT, 500);
        Assert.True(DistanceToHero < TheDog.positionOffset);
        Assert.True(TheDog.IsOnTheOneFloorWithTarget());
    }

    [Fact]
    public void NeedsRiseWarnCostMoodAndTheDogsDeathEndsTheGame()
    {
        Land();
        // Landing leaves stroking above 80 and eating below it, which fixes which warning shows
        // below.
        Assert.True(TheDog.needStroking > 80 && TheDog.needEat < 80);
        Assert.Equal(0, Warning("Stroking"));
        Assert.Equal(-500, Warning("Eat"));
        Assert.Equal(TheDog.needEat / 100f, UI("dog_ui/Eat/bar").localScale.x, 3);
        // The two bars are mirrored: with needEat 40 the dog bar is 0.4 wide and the properties
        // bar 0.6.
        Assert.Equal(1 - TheDog.needEat / 100f, UI("dog_properties/bars/Eat/bar").localScale.x, 3);
        Assert.True(UI("dog_smile/0").gameObject.activeSelf);

        Until(() => TheDog.mood < 100);
        // The first frame mood falls below 100 is one where stroking has maxed out at 100.
        Assert.Equal(100, TheDog.needStroking);
        Until(() => TheDog.mood < 60);
        Assert.True(UI("dog_smile/2").gameObject.activeSelf);
        // Exactly one face is shown at a time.
        Assert.Equal(1, UI("dog_smile").Cast<Transform>().Count(face => face.gameObject.activeSelf));

        Until(() => TheDog.isDead, 8000);
        Assert.Equal(DogState.DEAD, State);
        Play("1");
        Assert.True(UI("dog_smile/4").gameObject.activeSelf);
        // After the death the hero turns toward the dog: a dog to the right gives +1.
        Assert.Equal(Mathf.Sign(TheDog.transform.position.x - Hero.position.x), Player.instance.realLookDirrection);
        Assert.True(Camera.GetComponent<Animator>().HasTrigger("show"));
        Assert.False(UI("game_over").gameObject.activeSelf);
        Play("1 mouse1");
        // Input in the death sequence does not start the standing kick.
        Assert.NotEqual((int)PlayerAnimationStates.KICK_STAND, StateId(Hero.gameObject));
        Play("50");
        Assert.Equal((int)PlayerAnimationStates.NOOO, StateId(Hero.gameObject));
        Assert.True(UI("game_over").gameObject.activeSelf);
        Assert.True(UI("game_over/fail_icons/stroking").gameObject.activeSelf);
        Assert.True(UI("game_over/fail_icons/play").gameObject.activeSelf);
        // The food icon follows whether hunger reached 100.
        Assert.Equal(TheDog.needEat == 100, UI("game_over/fail_icons/food").gameObject.activeSelf);
    }

    [Fact]
    public void FeedingDropsFoodOnTheDogWhichEatsItWhileTheHeroWaits()
    {
        Land();
        int eat = TheDog.needEat;
        // Right after landing, the feed key neither feeds nor blocks the hero.
        Play("1 q");
        Assert.Equal(eat, TheDog.needEat);
        Assert.False(Player.instance.isBlockMoving);

        Play("100 d");
        Until(() => State == DogState.SIT && DistanceToHero < TheDog.positionOffset, 500);
        eat = TheDog.needEat;
        int poop = TheDog.needPoop;
        Play("1 q");
        // Feeding costs one food: three picked up on the walk leaves "2".
        Assert.Equal("2", Text("drops/food"));
        Assert.True(Player.instance.isBlockMoving);
        // Exactly one of the three food kinds is spawned; Single fails on none or several.
        Drop food = new[] { "banana(Clone)", "cookie(Clone)", "sushi(Clone)" }.Select(Find).Single(go => go).GetComponent<Drop>();
        Assert.True(food.isFeedingInProgress);
        Assert.Equal(eat - 15, TheDog.needEat);
        // Both needs change at once on the press: eat 40 becomes 25 and poop 10 becomes 40.
        Assert.Equal(poop + 30, TheDog.needPoop);
        Play("55");
        Assert.False(food);
        Assert.False(Player.instance.isBlockMoving);
        // The count is not changed again when the food is eaten.
        Assert.Equal("2", Text("drops/food"));
    }

    [Fact]
    public void StrokingHealsTheHeroWhenItEndsOnlyAboveEighty()
    {
        Land();
        // Stroking needs the dog near and standing on the floor.
        Until(() => DistanceToHero < TheDog.positionOffset && TheDog.IsOnFloor());
        Player.instance.TakeDamage(2, DamageType.RANGED, Hero.position);
        Play("30");
        // Damage of 2 leaves 3 hearts once the lost ones are removed.
        Assert.Equal(3, UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length);
        Play("1 w");
        Assert.Equal(0, TheDog.needStroking);
        Assert.True(Player.instance.isBlockMoving);
        Play("45");
        // No healing yet during stroking; it lands between 46 and 56 frames after the press.
        Assert.Equal(3, UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length);
        Play("10");
        Assert.Equal(5, UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length);
        Assert.False(Player.instance.isBlockMoving);

        // With stroking just reset to 0, a second press does not start stroking.
        Play("1 w");
        Assert.False(Player.instance.isBlockMoving);
    }

    [Fact]
    public void PlayingReadiesTheRayWhichHurtsEnemiesOnce()
    {
        Land();
        Play("160 d");
        Until(() => State == DogState.SIT && DistanceToHero < TheDog.positionOffset, 500);
        GameObject ray = TheDog.transform.Find("ray").gameObject;
        Play("1 r");
        // The ray cannot fire before the dog has played.
        Assert.False(ray.activeSelf);
        float mood = TheDog.mood;
        Play("1 e");
        Assert.Equal(0, TheDog.needPlay);
        Play("55");
        // Play readies the ray, shown by its warning coming up.
        Assert.Equal(0, Warning("Ray"));
        Vector3 cam = Camera.transform.position;
        GameObject tentacle = Find("tentacle");
        Play("1 r");
        Assert.True(ray.activeSelf);
        Assert.Equal(-500, Warning("Ray"));
        Assert.NotEqual(cam, Camera.transform.position);
        // The ray shakes the camera and shows one of three phrases.
        Assert.Contains(ray.transform.Find("phrase").GetComponent<TextMesh>().text, new[] { "WOOOOF!!!", "MUCH DAMAGE!", "VERY PAIN!" });
        Play("2");
        // A tentacle hit by the ray is moved to the dead bodies layer.
        Assert.Equal(LayerMask.NameToLayer("dead_bodies"), tentacle.layer);
        Play("60");
        Assert.False(ray.activeSelf);
        Play("1 r");
        // Firing uses up the readiness, so a second press does nothing.
        Assert.False(ray.activeSelf);
    }

    [Fact]
    public void DogPoopsAtAHundredAndThePoopCanBePickedUp()
    {
        Land();
        // A leftover poop from landing is collected first, so the Find below can only return the
        // new one.
        if (Find("poop(Clone)"))
            PickUp(Find("poop(Clone)"));
        int picked = Player.countPoo;
        Until(() => TheDog.needPoop >= 99, 5000);
        // Within 100 frames of reaching 99, the need resets to 0 as the dog poops.
        Until(() => TheDog.needPoop == 0, 100);
        GameObject poop = Find("poop(Clone)");
        Assert.Equal(TheDog.transform.position, poop.transform.position);
        PickUp(poop);
        // The counter shows one more than before: 1 becomes "2".
        Assert.Equal((picked + 1).ToString(), Text("drops/poo"));
    }

    [Fact]
    public void PropertiesPanelShowsBarsAndPlainIconsButLeavesBlinkingWarnings()
    {
        Land();
        Assert.True(TheDog.needStroking > 80 && TheDog.needEat < 80);
        Assert.False(UI("dog_properties/bars").gameObject.activeSelf);
        Assert.False(UI("dog_properties/icons/Eat").gameObject.activeSelf);
        Play("1 click:show_properties");
        Assert.True(UI("dog_properties/bars").gameObject.activeSelf);
        Assert.True(UI("dog_properties/icons/Eat").gameObject.activeSelf);
        // Stroking, above 80, keeps its blinking warning instead of a plain icon.
        Assert.False(UI("dog_properties/icons/Stroking").gameObject.activeSelf);
        Assert.Equal(0, Warning("Stroking"));
        Play("1 click:hide_properties");
        Assert.False(UI("dog_properties/bars").gameObject.activeSelf);
        Assert.False(UI("dog_properties/icons/Eat").gameObject.activeSelf);
        // Hiding the panel leaves the warning where it was.
        Assert.Equal(0, Warning("Stroking"));
    }
}

using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// Enemies move to this layer when they die, so the tests use it as the sign of a kill.
    /// </summary>
    static int DeadLayer { get { return LayerMask.NameToLayer("dead_bodies"); } }

    /// <summary>
    /// The bar's x scale runs from 1 (full) to 0 (dead); each hit in these tests takes a third,
    /// giving 2/3 and then 1/3.
    /// </summary>
    static float Health(string enemy) { return Find(enemy).transform.Find("healthbar/bar").localScale.x; }

    /// <summary>
    /// This is positive while the enemy is right of the hero; Approach only walks right ("d"), so
    /// the enemy must start on that side.
    /// </summary>
    static float Gap(string enemy) { return Find(enemy).transform.position.x - Hero.position.x; }

    static void Approach(string enemy, float distance) { Until(() => Gap(enemy) < distance, 600, "d"); }

    static void KillTheTentacle()
    {
        Approach("tentacle", 5);
        Until(() => Find("tentacle").layer == DeadLayer, 600, "mouse0");
    }

    /// <summary>
    /// Shoots the tentacle, then lets the dog's ray kill the claw from the end of its platform.
    /// </summary>
    static void OpenTheDoor()
    {
        Land();
        KillTheTentacle();
        Until(() => Hero.position.x > 16.5f, 300, "d");
        // The dog must stand within 1 unit of the hero and be grounded, or the play and ray keys
        // below are ignored.
        Until(() => Mathf.Abs(Dog.instance.transform.position.x - Hero.position.x) < 1 && Dog.instance.IsOnFloor(), 500);
        // "e" starts playing, the 55 frames let the ray become ready (as in DogTests), and "r"
        // fires it at the claw.
        Play("1 e");
        Play("55");
        Play("1 r");
        Play("5");
    }

    [Fact]
    public void BulletsHurtATentacleAndDieOnWallsOrAfterTheirLife()
    {
        Land();
        Play("1 a");
        Play("10 mouse0");
        GameObject bullet = Find("bullet(Clone)");
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
        // This relies on a destroyed object comparing equal to null.
        Until(() => !bullet, 100);
        // The effect is turned to match the leftward bullet.
        Assert.Equal(180, Find("wall_hit(Clone)").transform.eulerAngles.y);

        Until(() => Find("bullet(Clone)"), 30, "d mouse0");
        bullet = Find("bullet(Clone)");
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 0);
        // The rightward bullet outlives 95 frames and then expires within 10 more without touching
        // a wall, so no hit effect is made and the first one is already gone.
        Play("95");
        Assert.True(bullet);
        Until(() => !bullet, 10);
        Assert.False(Find("wall_hit(Clone)"));

        Approach("tentacle", 5);
        Until(() => Health("tentacle") < 1, 200, "mouse0");
        Assert.Equal(2 / 3f, Health("tentacle"), 3);
        Assert.True(Find("tentacle").transform.Find("healthbar").GetComponent<Animator>().HasTrigger("show"));
    }

    [Fact]
    public void RangedHitsDoNotHurtTheClawButMeleeDoes()
    {
        EnterGame();
        Play("2");
        Claw claw = Find("claw").GetComponent<Claw>();
        // A ranged hit leaves the claw's bar at 1; a melee hit then takes a third.
        claw.TakeDamage(1, DamageType.RANGED, claw.transform.position);
        Assert.Equal(1, Health("claw"));
        claw.TakeDamage(1, DamageType.MELEE, claw.transform.position);
        Assert.Equal(2 / 3f, Health("claw"), 3);
    }

    [Fact]
    public void MeleeSwingsTakeTurnsAndHitOnceEach()
    {
        EnterGame();
        Play("60 mouse1");
        // A swing pressed while the camera's fast fall runs is ignored.
        Assert.NotEqual((int)PlayerAnimationStates.KICK_STAND, StateId(Hero.gameObject));
        Until(() => !Camera.inFastFall);
        Approach("tentacle", 0.8f);
        Play("1 mouse1");
        Assert.Equal((int)PlayerAnimationStates.KICK_STAND, StateId(Hero.gameObject));
        Assert.True(Find("sword1_sound(Clone)"));
        // The 30 frames cover the whole swing, yet health drops by exactly one third, so each
        // swing hits only once.
        Play("30");
        Assert.Equal(2 / 3f, Health("tentacle"), 3);
        Play("1 mouse1");
        Assert.Equal((int)PlayerAnimationStates.KICK_STAND_2, StateId(Hero.gameObject));
        Assert.True(Find("sword2_sound(Clone)"));
        Play("30");
        Assert.Equal(1 / 3f, Health("tentacle"), 3);
    }

    [Fact]
    public void TentacleSeesTheHeroWalksUpAndShootsHim()
    {
        Land();
        Approach("tentacle", 3.9f);
        float start = Find("tentacle").transform.position.x;
        Until(() => Find("tentacle_bullet(Clone)"), 300);
        Assert.True(Find("tentacle").transform.position.x < start);
        Assert.True(Gap("tentacle") < 3);
        Until(() => Player.instance.realLookDirrection < 0 || UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length < 5, 200);
        Until(() => UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length < 5, 200);
    }

    [Fact]
    public void ClawChasesTheHeroOnItsPlatformAndSwings()
    {
        Land();
        Until(() => Hero.position.x > 19f, 600, "d");
        Approach("claw", 3.5f);
        float gap = Gap("claw");
        // The claw must have closed from the starting gap to under 0.5 before state 2 is reached.
        Until(() => StateId(Find("claw")) == 2, 600);
        Assert.True(Gap("claw") < gap);
        Assert.True(Mathf.Abs(Gap("claw")) < 0.5f);
        Until(() => UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length < 5, 100);
    }

    [Fact]
    public void DeadEnemyBleedsDropsFoodAndLeavesTheCount()
    {
        Land();
        Assert.Equal("ENEMIES LEFT: 2", Text("enemies_left"));
        KillTheTentacle();
        GameObject tentacle = Find("tentacle");
        Assert.Equal(0, Health("tentacle"));
        Assert.Equal(10, StateId(tentacle));
        Assert.Equal(DeadLayer, tentacle.transform.Find("art").gameObject.layer);
        Assert.Equal("ENEMIES LEFT: 1", Text("enemies_left"));
        Assert.True(Find("sushi(Clone)"));
        Assert.True(Find("blood(Clone)"));
        Play("30");
        Assert.False(Find("blood(Clone)"));
        // After 30 frames the dead body has dropped below y = -1.
        Assert.True(tentacle.transform.position.y < -1);
    }

    [Fact]
    public void FarEnemiesStayFrozenUntilTheHeroComesNear()
    {
        EnterGame();
        Play("2");
        // The claw stays Static here because the hero only walks to x = 6.5, which wakes just the
        // far tentacle.
        Assert.Equal(RigidbodyType2D.Static, Find("far tentacle").GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(RigidbodyType2D.Static, Find("claw").GetComponent<Rigidbody2D>().bodyType);
        Until(() => !Camera.inFastFall);
        Until(() => Hero.position.x > 6.5f, 300, "d");
        Play("1");
        Assert.Equal(RigidbodyType2D.Dynamic, Find("far tentacle").GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void DoorOpensRisesAndGoesWhenItsEnemiesAreDead()
    {
        OpenTheDoor();
        Assert.Equal("ENEMIES LEFT: 0", Text("enemies_left"));
        GameObject door = Find("door");
        Assert.True(door.transform.Find("fire").gameObject.activeSelf);
        float y = door.transform.position.y;
        Play("50");
        // The door rises more than 2 units within 50 frames before it is destroyed.
        Assert.True(door.transform.position.y > y + 2);
        Until(() => !door, 200);
        Until(() => Hero.position.x > 30f, 300, "d");
    }

    [Fact]
    public void BossAreaDrainsTheHeroToOneHeartThenTheShieldRunsOut()
    {
        OpenTheDoor();
        Until(() => !Find("door"), 200);
        GameObject music = Find("MusicControl");
        Until(() => Player.instance.inBossBattle, 600, "d");
        Assert.False(music.GetComponents<AudioSource>()[0].enabled);
        Assert.Equal(54, music.GetComponents<AudioSource>()[1].time);
        Assert.True(Camera.GetComponent<Animator>().HasTrigger("show"));
        Assert.False(Find("boss_particles_for_shield").GetComponent<ParticleSystem>().isStopped);
        Assert.True(Find("boss_sound").GetComponent<AudioSource>().enabled);
        Play("60 d");
        // In the boss area the hero's speed is held at or below 0.35 while walking right.
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.x <= 0.35f);
        Play("1 space");
        Play("5");
        Assert.True(Player.instance.onPlatform);
        int eat = Dog.instance.needEat, poop = Dog.instance.needPoop;
        Until(() => Hero.position.x > 37.6f, 600, "d");
        Assert.Equal(eat, Dog.instance.needEat);
        // The eat need stays frozen in the boss area, while the poop need keeps rising unless the
        // dog has just pooped and reset it to 0.
        Assert.True(Dog.instance.needPoop > poop || Dog.instance.needPoop == 0);

        Until(() => UI("hearts").GetComponentsInChildren<HeroHPHeart>().Length == 1, 300);
        Assert.True(Find("energy_shield"));
        // The shield holds the last heart for more than 250 frames, and game over follows within
        // 100 more.
        Play("250");
        Assert.False(UI("game_over").gameObject.activeSelf);
        Until(() => UI("game_over").gameObject.activeSelf, 100);
        Assert.False(Find("energy_shield"));
    }

    [Fact]
    public void FinalButtonShowsTheEndComicAndThenTheAuthors()
    {
        OpenTheDoor();
        Until(() => Scene == "comics", 2000, "d");
        Play("2");
        Assert.True(Find("end comic"));
        Assert.False(Find("start comic"));
        // Button 0 moves on from the end comic to the authors.
        Play("1 joystick_button_0");
        Assert.True(Find("authors"));
    }
}

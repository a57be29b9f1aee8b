/*
 * The tests play fights through the same helpers: shooting and missing, empty guns and the ak47
 * fallback, grenades, weapon buttons, the zombie pool and its ammo boxes, zombie attacks, target
 * choice, civilian deaths and escapes. They wait for enemies either with fixed runs, such as 13
 * seconds in Forest_walking_b_aksolo, or with loops that run until a condition holds but stop
 * after a set number of steps. The tests then move objects into place directly and assert on
 * PlayerShoot counters, level counters and scene contents. Static state that a test changes is put
 * back in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

public class FightTests
{
    /// <summary>
    /// The gun is looked up on each use, so after every Load it reads the current scene's player
    /// and not one kept from an earlier scene.
    /// </summary>
    static PlayerShoot Gun => GameObject.Find("Player").GetComponent<PlayerShoot>();

    [Fact]
    public void ShotsKillZombiesAndTheLevelCountsThemAndSendsTheNextGroup()
    {
        Play.Load("Forest_First1_NEW");
        Play.Run(2);
        // The kill codes are captured before any shot; afterwards the first four must be 10 for
        // the abs kill and 11 for each head kill.
        var codes = KillCodes();
        var zombies = Enemies;
        Assert.Equal(4, zombies.Count);
        int ammo = Gun.sniperTotAmmo;

        Play.ShootAt(zombies[0], "Abs");
        for (int i = 1; i < 4; i++) Play.ShootAt(zombies[i], "Head");

        // Four shots must cost four sniper rounds, and all four must count as fired and as hits.
        Assert.Equal(ammo - 4, Gun.sniperTotAmmo);
        Assert.Equal(4, Gun.shotsFired);
        Assert.Equal(4, Gun.shotsHit);
        Assert.Equal(new[] { 10, 11, 11, 11 }, codes.Take(4));
        Assert.Equal(4, Level.kills);
        Assert.Equal(3, Level.hitHead);
        Assert.Equal("4", GameObject.Find("killamount").GetComponent<TextMeshProUGUI>().text);
        // Two more seconds let the level send its next group, which is expected to number three.
        Play.Run(2);
        Assert.Equal(3, Enemies.Count);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AMissCountsAndAnEmptyGunFiresNothing()
    {
        Play.Load("Forest_walking_b_aksolo");
        // A pitch of -80 points the player almost straight up, so the shot is expected to hit
        // nothing and count as a miss.
        GameObject.Find("Player").transform.rotation = Quaternion.Euler(-80, 0, 0);
        Play.Send("Player", "Shoot");
        Assert.Equal(1, Gun.shotsMissed);
        // With no rounds left, the second Shoot must not fire, so shotsFired stays at 1 from the
        // first shot.
        Gun.sniperTotAmmo = 0;
        Play.Send("Player", "Shoot");
        Assert.Equal(1, Gun.shotsFired);
    }

    [Fact]
    public void TheLevelsAk47RoundsAreFiredOnceTheSniperIsEmpty()
    {
        Play.Load("City_6_friendhunt");
        Play.Run(0.1f);
        // With the sniper empty, the single Shoot is expected to switch _gun to ak47, fire one
        // round and leave 99.
        Gun.sniperTotAmmo = 0;
        Play.Send("Player", "Shoot");
        Assert.Equal(PlayerShoot.Gun.ak47, Gun._gun);
        Assert.Equal(99, Gun.ak47TotAmmo);
        Assert.Equal(1, Gun.shotsFired);
    }

    [Fact]
    public void AThrownGrenadeKillsTheZombiesNearWhereItGoesOff()
    {
        Play.Load("Forest_walking_b_aksolo");
        Play.Run(13);
        var zombies = Enemies;
        var near = zombies[0];
        var far = zombies[1];
        // With one grenade, only the first of the two throws may spawn a grenade, so exactly one
        // clone must exist and grenadeAmmo must end at 0.
        Gun.grenadeAmmo = 1;
        Play.Send("Player", "ThrowGrenade");
        Play.Send("Player", "ThrowGrenade");
        Assert.Equal(0, Gun.grenadeAmmo);
        var grenade = Assert.Single(EngineHost.SceneObjects(), g => g.name == "Grenade(Clone)");
        // The test expects the grenade to still exist after 1.9 seconds and to be gone 0.2 seconds
        // later, so the near zombie is moved one unit below it just before it goes off.
        Play.Run(1.9f);
        near.transform.position = grenade.transform.position - Vector3.up;
        Play.Run(0.2f);
        Assert.DoesNotContain(EngineHost.SceneObjects(), g => g.name == "Grenade(Clone)");
        Assert.DoesNotContain(near, Level.enemiesList);
        Assert.Contains(far, Level.enemiesList);
        // The far zombie must stay in the list with 10 health, which shows the blast only reached
        // nearby targets.
        Assert.Equal(10f, far.GetComponent<BPHealthZpmbie>().health);
    }

    [Fact]
    public void TheShotgunButtonSwitchesToTheShotgun()
    {
        Play.Load("OpenSurvival");
        Play.Run(0.1f);
        Play.Send("ShotgunButton", "OnTouchBegan");
        Assert.Equal(PlayerShoot.Gun.shotGun, Gun._gun);
    }

    [Fact]
    public void ThePoolHandsOutReadyZombiesTakesTheDeadBackAndDropsBoxes()
    {
        Play.Load("Forest_walking_b_aksolo");
        Play.Run(13);
        // With ammoProb at 1, the single abs kill is expected to drop exactly one GrenadeBox.
        Level.ammoProb = 1;
        var zombie = Enemies[0];
        Play.ShootAt(zombie, "Abs");
        Assert.Single(EngineHost.SceneObjects(), g => g.name == "GrenadeBox(Clone)");
        // After 5.5 seconds the body must be inactive, meaning it has gone back to the pool rather
        // than being destroyed.
        Play.Run(5.5f);
        Assert.False(zombie.activeSelf);
        // The level sends the body again once another of its type is needed.
        for (int i = 0; i < 60 && !Enemies.Contains(zombie); i++)
        {
            // Every live enemy is shot each round so that the level needs new bodies; the loop
            // stops after 60 half-second rounds.
            foreach (var z in Enemies) Play.ShootAt(z, "Head");
            Play.Run(0.5f);
        }
        Assert.Contains(zombie, Enemies);
        // The reused zombie must move within a second, showing it came back active and not frozen
        // where it was left.
        var at = zombie.transform.position;
        Play.Run(1);
        Assert.NotEqual(at, zombie.transform.position);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AZombieThatReachesThePlayerHitsHimAndHisDeathEndsTheGame()
    {
        Play.Load("Forest_walking_b_aksolo");
        // The stats camera place gets a known rotation of (30, 45, 0) so that the camera's final
        // rotation can be compared against it.
        var statsPlace = GameObject.Find("Camera_stats_place").transform;
        statsPlace.rotation = Quaternion.Euler(30, 45, 0);
        Play.Run(13);
        var player = GameObject.Find("Player");
        // With only 15 health, a few blows should be enough to kill the player.
        player.GetComponent<PlayerManager>().health = 15;
        var zombie = Enemies[0];
        // The zombie is placed 0.7 units in front of the player on z and turned 180 degrees to
        // face him.
        zombie.transform.position = player.transform.position + new Vector3(0, 0, 0.7f);
        zombie.transform.rotation = Quaternion.Euler(0, 180, 0);
        // The loop runs until Player can no longer be found, for at most 100 steps of 0.1 seconds,
        // or 10 seconds.
        for (int i = 0; i < 100 && GameObject.Find("Player"); i++) Play.Run(0.1f);

        Assert.Null(GameObject.Find("Player"));
        Assert.True(GameObject.Find("deadScreen").GetComponent<Animation>().isPlaying);
        var gameOver = Gm.gameOver;
        // The game over panel must still be hidden while the death animation plays and must appear
        // once 2.1 more seconds have passed.
        Assert.False(gameOver.activeSelf);
        Play.Run(2.1f);
        Assert.True(gameOver.activeSelf);
        Play.Run(1);
        // The camera must sit exactly at the stats place, but its rotation only needs to be within
        // one degree of it.
        Assert.Equal(statsPlace.position, Camera.main.transform.position);
        Assert.True(Quaternion.Angle(statsPlace.rotation, Camera.main.transform.rotation) < 1);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ACrawlingZombieBitesWhenCloseAndStopsBitingWhenThePlayerGetsAway()
    {
        Play.Load("Forest_walking_b_aksolo");
        Play.Run(13);
        // The huge health keeps the bites from killing the player, so only the animator flags are
        // tested.
        Player.GetComponent<PlayerManager>().health = 100000;
        var zombie = Enemies[0];
        zombie.transform.position = Player.position + new Vector3(0, 0, 0.7f);
        zombie.transform.rotation = Quaternion.Euler(0, 180, 0);
        var animator = zombie.GetComponent<Animator>();
        zombie.GetComponent<AIScript>().SetCrawl();
        for (int i = 0; i < 20 && !animator.GetBool("Hit"); i++) Play.Run(0.1f);
        Assert.True(animator.GetBool("Hit"));
        // Once the player is moved 10 units away, both Hit and hitHand must clear within half a
        // second.
        Player.position += new Vector3(0, 0, -10);
        Play.Run(0.5f);
        Assert.False(animator.GetBool("Hit"));
        Assert.False(animator.GetBool("hitHand"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void WithTheFenceDownAZombieStillPicksItsTargetFromAListOfFewerThanFour()
    {
        // destroyedFence is static, so the finally block resets it to 0; otherwise the fence would
        // stay down in every later test.
        AIScript.destroyedFence = 1;
        try
        {
            Play.Load("OpenSurvival");
            // The loop waits up to 300 steps of 0.1 seconds for the first zombie to appear.
            for (int i = 0; i < 300 && Enemies.Count == 0; i++) Play.Run(0.1f);
            Assert.Same(GameObject.Find("FriendBody"), Enemies[0].GetComponent<AIScript>()._target);
            Assert.Empty(Play.Errors);
        }
        finally { AIScript.destroyedFence = 0; }
    }

    [Fact]
    public void CiviliansKilledUpToTheLimitEndTheGame()
    {
        Play.Load("OpenSurvival");
        Play.Run(1);
        // A single civilian death of 100 damage is expected to reach the limit in OpenSurvival and
        // end the game within 0.1 seconds.
        GameObject.Find("FriendBody").GetComponent<AICivilian>().Damage(100);
        Play.Run(0.1f);
        Assert.True(Gm.gameover);
        Assert.True(Gm.gameOver.activeSelf);
    }

    [Fact]
    public void AZombieSentToAGroupLocationComesDownAndOneThatEscapesIsCountedAndTooManyEscapesEndTheGame()
    {
        Play.Load("Forest_grouphunt");
        // The loop waits up to 300 frames of 1/30 seconds, or 10 seconds, for the group's first
        // zombie.
        for (int i = 0; i < 300 && Enemies.Count == 0; i++) Play.Run(1 / 30f);
        var zombie = Enemies[0];
        // The zombie appears above 0.5 in height and must be on the ground, at 0 to three
        // decimals, one second later.
        Assert.True(zombie.transform.position.y > 0.5f);
        Play.Run(1);
        Assert.Equal(0, zombie.transform.position.y, 3);

        // Nobody else ends the game meanwhile.
        GameObject.Find("FriendBody").GetComponent<AICivilian>().health = 100000;
        Player.GetComponent<PlayerManager>().health = 100000;
        var ai = zombie.GetComponent<AIScript>();
        Play.Send(zombie.GetInstanceID().ToString(), "SetEscape");
        Assert.NotNull(ai.escLoc);
        // The loop allows up to 150 seconds of half-second runs for the zombie to reach its escape
        // point.
        for (int i = 0; i < 300 && Level.escaped == 0; i++) Play.Run(0.5f);
        Assert.Equal(1, Level.escaped);
        Assert.DoesNotContain(zombie, Level.enemiesList);
        Assert.True(Gm.gameover);
        Assert.Equal("1/0", GameObject.Find("Canvas").transform.Find("civEscNumb").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Empty(Play.Errors);
    }
}

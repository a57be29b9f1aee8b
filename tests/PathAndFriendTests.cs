/*
 * Tests enemy and companion AI in loaded levels: A* paths around walls, armed zombies firing,
 * rocket splash, alerting nearby zombies, cover use, the friend's waypoints and kills, and camera
 * sway. SentZombie waits until the level has spawned enough zombies, then moves one into place
 * facing the player. Wall adds a bare box collider on the default layer for sight lines and paths
 * to meet. Play.Load seeds Random with 7 in each test, so spawns repeat from run to run. KillCodes
 * attaches a listener to enemy removals, so it must be called before the kills it should record.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PathAndFriendTests
{
    /// <summary>
    /// Looked up by name at each use, so it still finds the friend after a reload.
    /// </summary>
    static AIProtector Friend => GameObject.Find("FriendBody").GetComponent<AIProtector>();

    /// <summary>A zombie that the level has sent, put where the test needs it.</summary>
    static GameObject SentZombie(int index, Vector3 at)
    {
        // Waits in 0.1 s steps, at most 300 of them or 30 simulated seconds, until index + 1
        // zombies stand; if fewer arrive, the indexing below throws.
        for (int i = 0; i < 300 && Enemies.Count <= index; i++) Play.Run(0.1f);
        var z = Enemies[index];
        z.transform.position = at;
        z.transform.rotation = Quaternion.LookRotation(Player.position - at);
        return z;
    }

    /// <summary>A box on layer 0, which the AI's sight lines test.</summary>
    static GameObject Wall(Vector3 at, Vector3 size)
    {
        var wall = new GameObject("Wall");
        wall.transform.position = at;
        // A new GameObject sits on layer 0 by default; it gets a collider only, with no renderer.
        wall.AddComponent<BoxCollider>().size = size;
        return wall;
    }

    [Fact]
    public void AZombieOutOfSightWalksTheAStarPathAroundAWallToThePlayerAndNoneLeadsIntoAClosedRoom()
    {
        Play.Load("Forest_walking_b_aksolo");
        // A wall 40 wide and 1 deep at z 12, added before the 13 seconds of play so it is in place
        // when the zombie's path is computed.
        Wall(new Vector3(10, 2, 12), new Vector3(40, 4, 1));
        Play.Run(13);
        Player.GetComponent<PlayerManager>().health = 100000;
        var zombie = Enemies[0];
        zombie.transform.position = new Vector3(15, 0, 20);
        var path = zombie.GetComponent<Astar_algorithm>().ExecuteAstar(Player);
        // The path must begin at an object tagged node and end at the player's own transform.
        Assert.Equal("node", path[0].tag);
        Assert.Same(Player, path.Last());
        // Allows up to 80 half-second steps, or 40 seconds, for the zombie to come within 2 units.
        for (int i = 0; i < 80 && Vector3.Distance(zombie.transform.position, Player.position) > 2; i++) Play.Run(0.5f);
        Assert.True(Vector3.Distance(zombie.transform.position, Player.position) <= 2);

        var room = new GameObject("Room").transform;
        room.position = new Vector3(60, 0, 60);
        // Walls 1 thick at ±2 on x and on z, each 5 long, close a 3 by 3 space around the room's
        // centre; ExecuteAstar is then expected to return null for that target.
        foreach (var (at, size) in new[] { (new Vector3(2, 1, 0), new Vector3(1, 4, 5)), (new Vector3(-2, 1, 0), new Vector3(1, 4, 5)),
                                           (new Vector3(0, 1, 2), new Vector3(5, 4, 1)), (new Vector3(0, 1, -2), new Vector3(5, 4, 1)) })
            Wall(room.position + at, size);
        Assert.Null(zombie.GetComponent<Astar_algorithm>().ExecuteAstar(room));
    }

    [Theory]
    [InlineData(AIScript.curGun.ak47)]
    [InlineData(AIScript.curGun.m60)]
    [InlineData(AIScript.curGun.rocket)]
    public void AnArmedZombieFiresAtItsTarget(AIScript.curGun gun)
    {
        Play.Load("Forest_walking_b_aksolo");
        var zombie = SentZombie(0, Player.position + new Vector3(0, 0, 20));
        var ai = zombie.GetComponent<AIScript>();
        // The zombie gets the weapon under test, 20 units in front of the player, before 5 seconds
        // of play.
        ai.SetGun(gun);
        Play.Run(5);
        // A rocket is detected by an explosion clone appearing, and the two guns by their muzzle
        // particles; every case must also bring the player's health below 100.
        if (gun == AIScript.curGun.rocket)
            Assert.Contains(EngineHost.SceneObjects(), g => g.name == "Explosion(Clone)");
        else
            Assert.True((gun == AIScript.curGun.ak47 ? ai.muzzleFireAK47 : ai.muzzleFireM60).emitted > 0);
        Assert.True(Player.GetComponent<PlayerManager>().health < 100);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ARocketHurtsTheZombiesThePlayerAndTheCiviliansInItsRadius()
    {
        Play.Load("OpenSurvival");
        var near = SentZombie(0, Player.position + new Vector3(-4, 0, 0));
        var far = SentZombie(1, Player.position + new Vector3(-30, 0, 0));
        var friend = GameObject.Find("FriendBody");
        friend.transform.position = Player.position + new Vector3(2, 0, 0);
        var from = Player.position + new Vector3(0, 1, 10);
        // Spawns the zombie's rocket prefab 10 units ahead of the player and 1 unit up, aimed at a
        // point 1 unit above the player; the zombie 4 units away is in its radius and the one 30
        // units away is not.
        Object.Instantiate(near.GetComponent<AIScript>().rocket, from, Quaternion.LookRotation(Player.position + Vector3.up - from));
        Play.Run(0.5f);
        // The player and the friend 2 units away each drop to 90.
        Assert.Equal(90, Player.GetComponent<PlayerManager>().health);
        Assert.Equal(90, friend.GetComponent<AICivilian>().health);
        // The near zombie is removed from the level's list and the far one stays.
        Assert.DoesNotContain(near, Level.enemiesList);
        Assert.Contains(far, Level.enemiesList);
    }

    [Fact]
    public void AZombieHitNearAnotherMakesTheOtherFight()
    {
        Play.Load("Forest_First1_NEW");
        Play.Run(2);
        var zombies = Enemies;
        GameObject hit = zombies[0], nearby = zombies[1], away = zombies[2];
        // The nearby zombie is 1 unit from the one shot, and the away zombie about 28 units off,
        // the square root of 20² + 20².
        nearby.transform.position = hit.transform.position + new Vector3(1, 0, 0);
        away.transform.position = hit.transform.position + new Vector3(20, 0, 20);
        float awaySight = away.GetComponent<AIScript>().rangeOfSight;
        // A range under 9999 shows the nearby zombie was not already alerted.
        Assert.True(nearby.GetComponent<AIScript>().rangeOfSight < 9999);
        Play.ShootAt(hit, "Abs");
        // After the abdomen shot, the neighbour's sight range is set to 50000 and the far zombie's
        // range is unchanged.
        Assert.Equal(50000f, nearby.GetComponent<AIScript>().rangeOfSight);
        Assert.Equal(awaySight, away.GetComponent<AIScript>().rangeOfSight);
    }

    [Fact]
    public void AZombieHidesBehindCoverLeavesItWhenItSeesItsTargetAndDropsCoverWhenTheTargetDies()
    {
        Play.Load("OpenSurvival");
        Level.getPlayerMult = 1000;
        Level.civs = 99;
        // Huge health on the player and the friend keeps both alive until the friend is killed on
        // purpose below, and disabling AIProtector turns that component off.
        Player.GetComponent<PlayerManager>().health = 100000;
        Friend.enabled = false;
        var friend = Friend.transform;
        friend.GetComponent<AICivilian>().health = 100000;
        var f = new Vector3(20, 0, -20);
        friend.position = f;
        // The zombie stands 15 units from the friend on −z and is turned to face +z, toward the
        // friend.
        var zombie = SentZombie(0, f + new Vector3(0, 0, -15));
        zombie.transform.rotation = Quaternion.LookRotation(Vector3.forward);
        var ai = zombie.GetComponent<AIScript>();
        // Each 2-unit box sits at (±3, −3) from the friend, on the line from the friend to its
        // hide point at (±5, −5), so the box stands between that point and the friend.
        var cover1 = Wall(f + new Vector3(3, 1, -3), new Vector3(2, 2, 2));
        Wall(f + new Vector3(-3, 1, -3), new Vector3(2, 2, 2));
        var hide1 = new GameObject("Hide1");
        hide1.transform.position = f + new Vector3(5, 0, -5);
        var hide2 = new GameObject("Hide2");
        hide2.transform.position = f + new Vector3(-5, 0, -5);
        ai.WPHides = new[] { hide1 };
        // LocateHide is retried each step, at most 50 times, until a waypoint is picked; with only
        // hide1 offered, it must be that one.
        for (int i = 0; i < 50 && ai.curHideWP == null; i++) { ai.LocateHide(); Play.Run(0.1f); }
        Assert.Same(hide1.transform, ai.curHideWP);
        for (int i = 0; i < 300 && !ai.isHiding; i++) Play.Run(0.1f);
        Assert.True(ai.isHiding);

        // The friend comes into sight: the zombie leaves cover at once, and its hiding timer is over with it.
        cover1.transform.position += new Vector3(0, 50, 0);
        // Lifting cover1 50 units clears the line between hide1 and the friend, and the zombie
        // must stop hiding within a second.
        for (int i = 0; i < 10 && ai.isHiding; i++) Play.Run(0.1f);
        Assert.False(ai.isHiding);
        ai.WPHides = new[] { hide1, hide2 };
        // With both points offered, hide2, still behind standing cover, is expected.
        ai.LocateHide();
        Assert.Same(hide2.transform, ai.curHideWP);
        // Slowed to 0.01 so it is still on its way after 10 seconds, and the waypoint must stay
        // hide2 all that time.
        ai.speed = 0.01f;
        Play.Run(10);
        Assert.Same(hide2.transform, ai.curHideWP);

        // The friend dies on the way: the cover is given up.
        friend.GetComponent<AICivilian>().Damage(100000);
        // Within half a second of the friend's death the waypoint is cleared and Mutilator's
        // takenHides is emptied, so no hide point stays reserved.
        Play.Run(0.5f);
        Assert.Null(ai.curHideWP);
        Assert.Empty(Mutilator.Instance.takenHides);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TheLevelMovesOnWhenTheFriendReachesItsWaypoint()
    {
        Play.Load("DefenseWalking2");
        Play.Run(1);
        // No enemies at first; the count must rise once the friend reaches waypoint 1, within 10
        // seconds.
        Assert.Equal(0, Level.enemiesNumb);
        for (int i = 0; i < 100 && Level.currentWP != 1; i++) Play.Run(0.1f);
        Assert.Equal(1, Level.currentWP);
        Assert.True(Level.enemiesNumb > 0);
    }

    [Fact]
    public void TheFriendWaitsAsSetWaitTimeSaysUntilTheWaitIsInterrupted()
    {
        Play.Load("Forest_grouphunt");
        // Allows up to 30 seconds for the friend to reach waypoint 2.
        for (int i = 0; i < 300 && Level.currentWP != 2; i++) Play.Run(0.1f);
        Assert.Equal(1, Level.stage);
        var at = Friend.transform.position;
        // For 10 seconds the friend stays put and the waypoint stays 2; InterruptWait, invoked by
        // Unity after 1 second, must move it to 3 within 3 seconds.
        Play.Run(10);
        Assert.Equal(at, Friend.transform.position);
        Assert.Equal(2, Level.currentWP);
        // The spawn bands are measured from the level's friend, which walks with the friend.
        Assert.Equal(at, Level.friend.position);
        Friend.Invoke("InterruptWait", 1);
        Play.Run(3);
        Assert.Equal(3, Level.currentWP);
    }

    [Fact]
    public void TheFriendShootsZombiesInRangeAndTheKillCountsAsItsOwn()
    {
        Play.Load("OpenSurvival");
        var zombie = SentZombie(0, new Vector3(-30, 0, 0));
        // The listener is attached before the kill so the kill gets recorded.
        var codes = KillCodes();
        // With damage 10 and the zombie 8 units from the friend, the kill must happen within a
        // second, with a last code of 20 or 21 and one kill in guyKills.
        Friend.damage = 10;
        zombie.transform.position = Friend.transform.position + new Vector3(-8, 0, 0);
        Play.Run(1);
        Assert.DoesNotContain(zombie, Level.enemiesList);
        Assert.Contains(codes.Last(), new[] { 20, 21 });
        Assert.Equal(1, Level.guyKills);
    }

    [Fact]
    public void TheSniperFriendThatTheLevelSwitchesOnShootsZombiesAndItsKillsCountAsItsOwn()
    {
        Play.Load("ContinuosEnemies");
        Play.Run(0.1f);
        var codes = KillCodes();
        // Sets stage 1, wave 0 and no enemies, then calls FriendSetEnemies directly; the
        // SniperBuddy object must exist afterwards.
        Level.stage = 1;
        Level.wave = 0;
        Level.enemiesNumb = 0;
        Level.FriendSetEnemies();
        Assert.True(GameObject.Find("SniperBuddy"));
        // Allows up to 30 seconds for the first sniper kill.
        for (int i = 0; i < 60 && Level.girlKills == 0; i++) Play.Run(0.5f);
        Assert.Contains(codes.First(), new[] { 30, 31 });
        // Integer division groups codes by tens, with 30 and 31 both giving 3, so this counts
        // kills coded in the thirties and compares the count with girlKills.
        Assert.Equal(Level.girlKills, codes.Count(c => c / 10 == 3));
    }

    [Fact]
    public void TheCameraSwaysByPerlinAndLessWithTheScopeOn()
    {
        Play.Load("OpenSurvival");
        var sway = Camera.main.GetComponent<CameraControl_1>();
        // Runs 90 frames at 30 per second, or 3 seconds, and returns the largest angle between the
        // camera's local rotation and identity.
        float MaxSway()
        {
            float max = 0;
            for (int i = 0; i < 90; i++) { Play.Run(1 / 30f); max = System.Math.Max(max, Quaternion.Angle(Quaternion.identity, sway.transform.localRotation)); }
            return max;
        }
        float free = MaxSway();
        sway.scopeOn = true;
        float scoped = MaxSway();
        sway.perlin = 0;
        Assert.True(free > 0.05f);
        // With the scope on, the peak may reach 1.5 times half of swayDegrees, so a swayDegrees of
        // 2 allows 1.5 degrees; with perlin at 0 there must be no sway at all.
        Assert.True(scoped <= sway.swayDegrees * 0.5f * 1.5f);
        Assert.Equal(0f, MaxSway());
    }
}

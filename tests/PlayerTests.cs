/*
 * Tests the player controller through the joystick, the keyboard and trigger boxes dropped on the
 * player. Ready spawns the player into the field p and runs 2.1 s, so it has landed and its
 * immortality is over, and Pos and Hold act on that player and the game manager's joystick. Time
 * moves in 0.02 s frames, and Shots lists every Bullet found, so tests deactivate bullets to clear
 * the count. The tests cover movement, aim, states, jumping, firing with each weapon and its
 * bullet pool, power items, water cover, death and respawn, and level boxes that change spawn
 * loops, the camera and the end of the level.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    const string Idle = "YRwrHgMJewwmFQ==", Run = "YB0k", Swim = "YR8jHQ==", Die = "dgEv", Start = "eB0nAA==";
    const string Water = "ZQk+FRU=", Deadly = "cAcyNA4z", EnemyBullet = "cB0mHAIidwYvHR4=", Enemy = "dwYvHR4=";

    ControlPlayer p;

    /// <summary>Spawned, landed and past its immortality.</summary>
    ControlPlayer Ready()
    {
        p = Spawn();
        // 2.1 s is just past the two seconds of immortality checked in
        // SpawnPlaysStartAndIsImmortalForTwoSeconds.
        Engine.Run(2.1f);
        return p;
    }

    Vector3 Pos { get { return p.transform.position; } }

    void Hold(float x, float y)
    {
        gm.joystick.Hold(new Vector2(x, y));
    }

    /// <summary>Turned left by a tap of the stick, then standing still.</summary>
    void FaceLeftAndStand()
    {
        Hold(-1, 0);
        // A single frame of stick input is enough to flip the x scale to -1. The tests that follow
        // assume the facing stays -1 after release.
        Engine.Step(0.02f);
        gm.joystick.Release();
        Engine.Run(0.6f);
    }

    static Bullet[] Shots()
    {
        return Object.FindObjectsOfType<Bullet>();
    }

    [Fact]
    public void SpawnPlaysStartAndIsImmortalForTwoSeconds()
    {
        p = Spawn();
        Engine.Step(0.02f);
        Assert.Same(p.gameObject, GameManager.staticPlayer);
        Assert.True(Playing(p, Start));
        // The first box is added at 0.02 s and the player survives the first second. A second box
        // added at 2.12 s kills within one frame.
        Trigger(EnemyBullet, Pos.x, Pos.y);
        Engine.Run(1f);
        Assert.False(GameContext.playerDie);
        Engine.Run(1.1f);
        Trigger(EnemyBullet, Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.True(GameContext.playerDie);
    }

    [Theory]
    [InlineData(1f, 1f, 1, 1, "YRwrHgMJVAE4FTg1XRokFRU=")]
    [InlineData(1f, 0f, 1, 1, Run)]
    [InlineData(1f, -0.8f, 1, 1, "YB0kLwE/QA0VFAghXA==")]
    [InlineData(0f, -1f, 0, 1, "fgEvLw4yXg0=")]
    [InlineData(-1f, -0.8f, -1, -1, "YB0kLwE/QA0VEwgkXA04LwM5RQYVHAIwRg==")]
    [InlineData(-1f, 0f, -1, -1, Run)]
    [InlineData(-1f, 1f, -1, -1, "YRwrHgMJVAE4FTg1XRokFRUJXg0sBA==")]
    [InlineData(0f, 1f, 0, 1, "YRwrHgMJRxgVGQM6Vw==")]
    [InlineData(0.46630767f, 1f, 0, 1, Idle)]
    public void JoystickSectorMovesFacesAndAimsThenReleaseIdles(float axisX, float axisY, int move, int face, string state)
    {
        Ready();
        float x = Pos.x;
        Hold(axisX, axisY);
        // Rows go around the stick by sector: movement sign, facing and animation state. The last
        // row (atan2(1, 0.46630767) is about 65 degrees) gives Idle with no movement and facing 1.
        Engine.Run(0.5f);
        // Rounding to 2 decimals before Sign treats drift under 0.005 as standing still.
        Assert.Equal(move, System.Math.Sign(System.Math.Round(Pos.x - x, 2)));
        Assert.Equal(face, p.transform.localScale.x);
        Assert.True(Playing(p, state));
        gm.joystick.Release();
        x = Pos.x;
        Engine.Run(0.5f);
        Assert.True(Playing(p, Idle));
        // After release, the player plays Idle and drifts less than 0.2 in 0.5 s.
        Assert.True(Pos.x - x < 0.2f);
    }

    [Fact]
    public void JoystickIsIgnoredWhileDisabledDeadOrLevelComplete()
    {
        Ready();
        float x = Pos.x;
        Hold(-1, 0);
        p.isDisableJoystick = true;
        // Each of the three conditions blocks the held left stick for 0.3 s. Facing stays 1 and x
        // does not change.
        Engine.Run(0.3f);
        p.isDisableJoystick = false;
        GameContext.isCompleteLevel = true;
        Engine.Run(0.3f);
        GameContext.isCompleteLevel = false;
        GameContext.playerDie = true;
        Engine.Run(0.3f);
        Assert.Equal(1, p.transform.localScale.x);
        Assert.Equal(x, Pos.x, 2);
    }

    [Fact]
    public void KeyboardMovesAimsFiresAndJumps()
    {
        Ready();
        float x = Pos.x;
        Input.Press(KeyCode.RightArrow);
        Engine.Run(0.5f);
        Assert.True(Pos.x > x + 0.5f);
        Assert.True(Playing(p, Run));
        Input.Release(KeyCode.RightArrow);
        Input.Press(KeyCode.LeftArrow);
        x = Pos.x;
        Engine.Run(0.5f);
        Assert.True(Pos.x < x - 0.5f);
        Input.Release(KeyCode.LeftArrow);
        Input.Press(KeyCode.RightArrow);
        Input.Press(KeyCode.UpArrow);
        Input.Press(KeyCode.S);
        // Right, Up and S together fire to the right. Releasing Right while Up is held fires
        // straight up.
        Engine.Run(0.3f);
        Assert.True(p.isFire);
        Assert.Contains(Shots(), b => b.vectorMove == Vector3.right);
        Input.Release(KeyCode.RightArrow);
        Engine.Run(0.3f);
        Assert.Contains(Shots(), b => b.vectorMove == Vector3.up);
        Input.Release(KeyCode.UpArrow);
        Input.Release(KeyCode.S);
        Engine.Step(0.02f);
        Assert.False(p.isFire);
        Input.Press(KeyCode.A);
        Engine.Run(0.2f);
        // A lifts the player above y 1 within 0.2 s. Releasing A clears needJump in the next
        // frame.
        Assert.True(Pos.y > 1f);
        Input.Release(KeyCode.A);
        Engine.Step(0.02f);
        Assert.False(p.needJump);
    }

    [Fact]
    public void JumpReachesJumpHeightAndLandsWithSound()
    {
        Ready();
        float ground = Pos.y, top = ground;
        p.needJump = true;
        Engine.Step(0.02f);
        // The jump flag is set for only one frame before DisableJump. Over 2 s the peak is 2.8 to
        // 3.1 above the ground, the player lands back on the starting y, and the landing clip
        // plays.
        p.DisableJump();
        for (int i = 0; i < 100; i++)
        {
            Engine.Step(0.02f);
            top = Mathf.Max(top, Pos.y);
        }
        Assert.InRange(top - ground, 2.8f, 3.1f);
        Assert.Equal(ground, Pos.y, 3);
        Assert.Contains(SoundManager.current.clipPlayerOnGround, SoundManager.current.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void LyingAndJumpingDropsThroughOneWayPlatform()
    {
        Ready();
        GameObject platform = Level1.Make("OneWay", Pos.x, 1.5f);
        platform.layer = Level1.OneWay;
        Level1.Box(platform, 4, 0.2f, false);
        p.transform.position = new Vector3(Pos.x, 2.5f, 0);
        Engine.Run(0.5f);
        // The platform's top is at 1.5 + 0.1 = 1.6, and the player rests at 2.1, 0.5 above it.
        Assert.Equal(2.1f, Pos.y, 2);
        Hold(0, -1);
        Engine.Step(0.02f);
        p.needJump = true;
        // Lying down with the stick at (0, -1) and then jumping drops the player through the
        // one-way platform to the ground at y 0.
        Engine.Run(1f);
        Assert.Equal(0f, Pos.y, 2);
    }

    [Fact]
    public void FireShootsToFacingSideUpAndDiagonalInAirAtTheFireRate()
    {
        Ready();
        p.isFire = true;
        Engine.Run(1f);
        Bullet[] shots = Shots();
        // In 1 s, 5 or 6 shots are fired, all starting right of the player, who faces right.
        Assert.InRange(shots.Length, 5, 6);
        Assert.All(shots, b => Assert.True(b.transform.position.x > Pos.x));
        Hold(-1, 0);
        Engine.Run(0.25f);
        Assert.Contains(Shots(), b => b.vectorMove == Vector3.left);
        Hold(0, 1);
        Engine.Run(0.3f);
        Assert.Contains(Shots(), b => b.vectorMove == Vector3.up);
        p.needJump = true;
        Engine.Step(0.02f);
        Hold(1, 1);
        Engine.Run(0.3f);
        // After a jump, the stick at (1, 1) gives the diagonal direction (1, 1.2, 0).
        Assert.Contains(Shots(), b => b.vectorMove == new Vector3(1, 1.2f, 0));
    }

    [Fact]
    public void ShotsInTheAirFacingLeftKeepFlyingLeftWhenTheBulletsAreReused()
    {
        Ready();
        FaceLeftAndStand();
        p.isFire = true;
        for (int hop = 0; hop < 3; hop++)
        {
            // Deactivating the bullets before each hop means the next shots reuse them from the
            // pool, and each time they must start left of the player.
            foreach (Bullet b in Shots())
                b.gameObject.SetActive(false);
            p.needJump = true;
            Engine.Step(0.02f);
            p.DisableJump();
            Engine.Run(0.4f);
            Assert.NotEmpty(Shots());
            Assert.All(Shots(), b => Assert.True(b.transform.position.x < Pos.x));
        }
    }

    [Fact]
    public void SAfterRFiresThreeBulletsAShotWithoutRunningThePoolDry()
    {
        Ready();
        GameContext.isBulletR = true;
        GameContext.fireRatePlayer = GameContext.FIRE_RATE_BULLET_R;
        GameContext.isBulletS = true;
        p.isFire = true;
        Hold(1, 0);
        // Console output is captured so the loop can check that nothing logged "Error".
        TextWriter stdout = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        Bullet[] before = Shots();
        var fresh = new List<int>();
        for (int i = 0; i < 100; i++)
        {
            Engine.Step(0.02f);
            // This counts the bullets new since the last frame. Each frame adds 0 or 3, and the 2
            // s give 12 to 14 triples at R's fire rate.
            fresh.Add(Shots().Except(before).Count());
            before = Shots();
        }
        System.Console.SetOut(stdout);
        Assert.All(fresh, n => Assert.True(n == 0 || n == 3));
        Assert.InRange(fresh.Count(n => n == 3), 12, 14);
        Assert.DoesNotContain("Error", log.ToString());
    }

    [Theory]
    [InlineData(2, "BulletM", 1)]
    [InlineData(5, "BulletF", 1)]
    [InlineData(4, "BulletM", 3)]
    public void WeaponsUseTheirOwnPools(int weapon, string pool, int perShot)
    {
        Ready();
        GameContext.isBulletM = weapon == 2;
        GameContext.isBulletF = weapon == 5;
        GameContext.isBulletS = weapon == 4;
        p.isFire = true;
        Hold(1, 0);
        Engine.Step(0.02f);
        Assert.Equal(perShot, Shots().Length);
        // M and F shoot one bullet from their own pools. S takes 3 bullets per shot from the
        // BulletM pool.
        Assert.All(Shots(), b => Assert.StartsWith(pool, b.name));
    }

    [Fact]
    public void WeaponPriorityIsSThenLThenMThenF()
    {
        Ready();
        GameContext.isBulletF = GameContext.isBulletM = GameContext.isBulletL = GameContext.isBulletS = true;
        p.isFire = true;
        Hold(1, 0);
        Engine.Step(0.02f);
        // With every flag set, S wins with 3 bullets. Turning S off and R on sets the fire rate to
        // 0.25. With L also off, M bullets appear and F bullets do not.
        Assert.Equal(3, Shots().Length);
        GameContext.isBulletS = false;
        GameContext.isBulletR = true;
        Engine.Run(0.3f);
        Assert.Equal(0.25f, GameContext.fireRatePlayer);
        GameContext.isBulletL = false;
        Engine.Run(1f);
        Assert.Contains(Shots(), b => b.name.StartsWith("BulletM"));
        Assert.DoesNotContain(Shots(), b => b.name.StartsWith("BulletF"));
    }

    [Fact]
    public void FiringWithTheBulletPoolUsedUpShootsNothingUntilOneReturns()
    {
        Ready();
        // This drains the pool until GetPooledBullet returns null. Each bullet is activated at x
        // 100, so any bullet under x 50 comes from a shot.
        while (gm.objectPooling.GetPooledBullet(1) is GameObject b)
        {
            b.transform.position = new Vector3(100, 0, 0);
            b.SetActive(true);
        }
        p.isFire = true;
        Hold(1, 0);
        Engine.Run(0.3f);
        Assert.DoesNotContain(Shots(), b => b.transform.position.x < 50);
        // Returning one bullet to the pool lets the next shot fire.
        Shots()[0].gameObject.SetActive(false);
        Engine.Run(0.3f);
        Assert.Contains(Shots(), b => b.transform.position.x < 50);
    }

    [Theory]
    [InlineData(1, true, false)]
    [InlineData(4, false, true)]
    public void PowerItemSwitchesTheWeapon(int type, bool r, bool s)
    {
        Ready();
        GameContext.isBulletM = true;
        GamePlayControl.Instance.SpawItemPowerBullet(type, 0);
        Hold(1, 0);
        // Walking right for 3 s collects the item. Type 1 gives R with FIRE_RATE_BULLET_R. Type 4
        // gives S, clears M and keeps FIRE_RATE.
        Engine.Run(3f);
        Assert.Empty(Object.FindObjectsOfType<ItemPowerBullet>());
        Assert.Equal(r, GameContext.isBulletR);
        Assert.Equal(s, GameContext.isBulletS);
        Assert.Equal(!s, GameContext.isBulletM);
        Assert.Equal(r ? GameContext.FIRE_RATE_BULLET_R : GameContext.FIRE_RATE, GameContext.fireRatePlayer);
    }

    [Fact]
    public void WaterSwimsLyingInWaterBlocksHitsAndLeavingEndsIt()
    {
        Ready();
        GameObject water = Trigger(Water, Pos.x, Pos.y, 2f, 2f);
        Engine.Step(0.02f);
        Assert.True(Playing(p, Swim));
        Hold(0, -1);
        Engine.Step(0.02f);
        // Lying down in water covers the player, so this enemy bullet does not kill. When the
        // water is destroyed, the player goes back to Idle within 0.1 s.
        Trigger(EnemyBullet, Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.False(GameContext.playerDie);
        gm.joystick.Release();
        Object.Destroy(water);
        Engine.Run(0.1f);
        Assert.True(Playing(p, Idle));
    }

    [Theory]
    [InlineData(1f)]
    [InlineData(-1f)]
    public void SteeringUpOutOfLyingInWaterEndsItsCover(float x)
    {
        Ready();
        Trigger(Water, Pos.x, Pos.y, 2f, 2f);
        Engine.Step(0.02f);
        Hold(0, -1);
        Engine.Step(0.02f);
        // Steering up, either way, from lying in water ends the cover, and the next bullet kills.
        Hold(x, 1);
        Engine.Step(0.02f);
        Trigger(EnemyBullet, Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.True(GameContext.playerDie);
    }

    [Fact]
    public void DeathHopsTakesALifeAfterOneAndAHalfSecondsAndRespawns()
    {
        Ready();
        float y = Pos.y;
        Trigger(Enemy, Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.True(GameContext.playerDie);
        Assert.True(Playing(p, Die));
        // 0.1 s after death the player has hopped above its y. The life is still there at 1.42 s
        // and gone at 1.62 s. By then the old player is destroyed and an immortal new one exists.
        Engine.Run(0.1f);
        Assert.True(Pos.y > y);
        Engine.Run(1.3f);
        Assert.Equal(GameContext.LIFE, GameContext.totalLife);
        Engine.Run(0.2f);
        Assert.Equal(GameContext.LIFE - 1, GameContext.totalLife);
        Assert.False(GameContext.playerDie);
        Assert.True(p == null);
        Assert.NotNull(ControlPlayer.Instance);
        Assert.True(ControlPlayer.Instance.isImmortal);
    }

    [Fact]
    public void LastLifeLostIsGameOver()
    {
        Ready();
        // Dying with 0 lives sets gameOver within 1.6 s and leaves no ControlPlayer.
        GameContext.totalLife = 0;
        p.PlayerDie();
        Engine.Run(1.6f);
        Assert.True(GameContext.gameOver);
        Assert.Empty(Object.FindObjectsOfType<ControlPlayer>());
    }

    [Fact]
    public void DeadlyBoxKillsEvenWhileImmortal()
    {
        p = Spawn();
        Engine.Run(0.5f);
        // At 0.5 s the player is still immortal: the enemy box does not kill, but the deadly box
        // does.
        Trigger(Enemy, Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.False(GameContext.playerDie);
        Trigger(Deadly, Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.True(GameContext.playerDie);
    }

    [Fact]
    public void BridgeBlowsUpSegmentBySegmentThenItself()
    {
        Ready();
        GameObject bridge = Trigger("cBojFwMz", Pos.x, Pos.y);
        for (int i = 0; i < 3; i++)
            Level1.Make("Segment", i, 0, bridge.transform);
        bridge.AddComponent<Bridge>().effDestroy = Level1.Make("Boom", 0, 0, null, true);
        // One segment goes in the first frame, and the bridge itself is gone within 0.7 s.
        Engine.Step(0.02f);
        Assert.Equal(2, bridge.transform.childCount);
        Engine.Run(0.7f);
        Assert.True(bridge == null);
    }

    [Fact]
    public void EnemyLoopBoxesPickTheRightSlotAndTheFourthStopsTheLeftLoop()
    {
        Ready();
        GamePlayControl gpc = GamePlayControl.Instance;
        gpc.isSpawEnmLoopLeft = true;
        var seen = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Trigger("YRgrB0czXAVqHAg5Qg==", Pos.x, Pos.y);
            Engine.Step(0.02f);
            seen.Add(gpc.numberPosRight + " " + gpc.isSpawEnmLoopLeft);
        }
        // Entries cycle numberPosRight 1, 2, 1. The fourth entry turns the left loop off while the
        // right loop stays on, and within 3 s an EnemyShooting appears at the height of the first
        // right slot.
        Assert.Equal(new[] { "1 True", "2 True", "1 True", "1 False" }, seen);
        Assert.True(gpc.isSpawEnmLoopRight);
        Engine.Run(3f);
        Assert.Contains(Object.FindObjectsOfType<EnemyShooting>(), e => e.transform.position.y == gpc.arrPosRight[0].position.y);
    }

    [Fact]
    public void PowerBoxesDropROnceThenSThenRAndLThenNothing()
    {
        Ready();
        var seen = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Trigger(Level1.TagItemPower, Pos.x, Pos.y);
            Engine.Step(0.02f);
            seen.Add(string.Join("", Object.FindObjectsOfType<ItemPowerBullet>().Select(item => item.typeBullet)));
        }
        // Each entry adds the type numbers of the dropped items: 1, then 4, then 1 and 3, then
        // nothing, and no power box is left. The string also depends on the order
        // FindObjectsOfType returns.
        Assert.Equal(new[] { "1", "14", "1413", "1413" }, seen);
        Assert.DoesNotContain(Object.FindObjectsOfType<BoxCollider2D>(), b => b.tag == Level1.TagItemPower);
    }

    [Fact]
    public void ObstacleNudgesStopBoxEndsLoopsBaloBoxSpawnsRight()
    {
        Ready();
        GamePlayControl gpc = GamePlayControl.Instance;
        gpc.isSpawEnmLoopLeft = gpc.isSpawEnmLoopRight = true;
        Vector3 before = Pos;
        Trigger("cQAvEwwRQAc/HgM=", Pos.x, Pos.y);
        Engine.Step(0.02f);
        // The first box nudges the player by (0.1, 0.4). The next two, entered in the same frame,
        // turn both loops off and spawn an EnemyShooting at the first right slot.
        Assert.Equal(before.x + 0.1f, Pos.x, 2);
        Assert.Equal(before.y + 0.4f, Pos.y, 2);
        Trigger("YRwlAEclQgk9UAI4V0gmHwgm", Pos.x, Pos.y);
        Trigger("YRgrB0c5XA1qFQk7", Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.False(gpc.isSpawEnmLoopLeft || gpc.isSpawEnmLoopRight);
        Assert.Contains(Object.FindObjectsOfType<EnemyShooting>(), e => e.transform.position == gpc.arrPosRight[0].position);
    }

    [Fact]
    public void BossBoxMovesTheCameraAndLocksTheJoystickUntilItArrives()
    {
        Ready();
        Trigger("cQAvEwx2UAc5Aw==", Pos.x, Pos.y);
        Engine.Step(0.02f);
        Assert.True(p.isDisableJoystick);
        float x = Pos.x;
        Hold(1, 0);
        Engine.Run(0.5f);
        // The joystick is locked, so holding right moves nothing for 0.5 s. By 1.1 s the camera is
        // at posBoss and the lock is released, so the player moves again.
        Assert.Equal(x, Pos.x, 2);
        Engine.Run(0.6f);
        Assert.Equal(gm.sfp.posBoss, Camera.main.transform.position);
        Assert.False(p.isDisableJoystick);
        Engine.Run(0.3f);
        Assert.True(Pos.x > x);
    }

    [Fact]
    public void BoundaryBetweenBodyAndWallCheckStopsHorizontalInput()
    {
        Ready();
        GameObject wall = Level1.Make("Wall", Pos.x + 0.3f, Pos.y);
        wall.layer = Level1.Boundary;
        Level1.Box(wall, 0.05f, 2f, false);
        float x = Pos.x;
        Hold(1, 0);
        Engine.Run(0.5f);
        // A wall 0.05 wide on the Boundary layer, 0.3 ahead, stops the held stick. Once it is
        // destroyed, the player covers more than 0.5 in 0.5 s.
        Assert.Equal(x, Pos.x, 2);
        Object.Destroy(wall);
        Engine.Run(0.5f);
        Assert.True(Pos.x > x + 0.5f);
    }

    [Fact]
    public void EndOfLevelJumpSetsCompletionAndLiftsThenTheWalkFacesAndRunsRight()
    {
        Ready();
        FaceLeftAndStand();
        float y = Pos.y, x = Pos.x;
        p.JumpToEndGame();
        Engine.Run(0.1f);
        Assert.True(GameContext.isCompleteLevel);
        // JumpToEndGame marks the level complete and lifts the player more than 0.3 within 0.1 s.
        // Within 1 s it has moved more than 1 to the right while still facing -1. MoveToEndGame
        // then turns it to face 1 and play Run.
        Assert.True(Pos.y > y + 0.3f);
        Engine.Run(1f);
        Assert.True(Pos.x > x + 1f);
        Assert.Equal(-1, p.transform.localScale.x);
        p.MoveToEndGame();
        Engine.Step(0.02f);
        Assert.Equal(1, p.transform.localScale.x);
        Assert.True(Playing(p, Run));
    }
}

/*
 * Tests level 3 trigger boxes and respawning, plus small components: background music, sound mute,
 * fade, angle tracking, the destroy event and the resets of GameContext. Level3 spawns the player,
 * steps one frame and then gives GamePlayControl its prefabs and a GamePlayControlMap3 with an
 * inactive power item. Enter drops a trigger box of a given tag on the player and steps one frame.
 * Clones and Ground find objects the game made or moved, so tests can check spawns and move the
 * respawn ground. The level tests and SoundHonoursMuteAndScoreTotals read static GameContext
 * values, so the expected numbers assume the usual starting state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTests : SceneTest
{
    const string Platform = "YRwlHgIbXR4v", Stone = "YRwlHgIQUwQmNAghXA==", OneEnemy = "YRgrB0c5XA1qFQk7";
    const string LoopLR = "YRgrB0czXAVqHAg5QkgmFQEiEhojFw8i", StopLoop = "YRwlAEclQgk9UAI4V0gmHwgm";
    const string Follow = "YRgrB0czXAVqFgg6Xgc9UBc5QQ==", CameraBox = "cQAvEwx2UAc5Aw==", Power = "YRgrB0c/Rg0nUBc5RQ04";
    GamePlayControl gpc;
    GamePlayControlMap3 map3;

    ControlPlayer Level3()
    {
        ControlPlayer p = Spawn(3);
        // One frame runs before GamePlayControl.Instance is read and given its prefabs.
        Engine.Step(0.02f);
        gpc = GamePlayControl.Instance;
        gpc.enemyLoop = Engine.Prefab("Loop");
        gpc.arrEnemy = new GameObject[4];
        // Slots 0 to 3 get the prefabs E1 to E4, so a spawn from slot 1 shows up as "E2(Clone)" in
        // Clones.
        for (int i = 0; i < 4; i++)
            gpc.arrEnemy[i] = Engine.Prefab("E" + (i + 1));
        map3 = Level1.Make("Map3", 0, 0).AddComponent<GamePlayControlMap3>();
        map3.itemBulletPower = Level1.Make("PowerItem", 0, 0);
        // The item starts inactive, so the Power box test can see the box switch it on.
        map3.itemBulletPower.SetActive(false);
        return p;
    }

    static GameObject Enter(string tag)
    {
        Vector3 p = ControlPlayer.Instance.transform.position;
        // The box is returned so a caller can check whether entering it destroyed it, as with
        // StopLoop.
        GameObject box = Trigger(tag, p.x, p.y);
        Engine.Step(0.02f);
        return box;
    }

    static GameObject[] Clones(string name)
    {
        // This matches the "(Clone)" suffix that instantiated objects get, and it scans every
        // Transform in the scene.
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToArray();
    }

    static Transform Ground()
    {
        // First throws if no collider's object is named Ground.
        return Object.FindObjectsOfType<BoxCollider2D>().First(c => c.gameObject.name == "Ground").transform;
    }

    static void Block(float x, float y, float w, string tag)
    {
        GameObject go = Level1.Make("Block", x, y);
        go.layer = Level1.Ground;
        go.tag = tag;
        // The box is solid, not a trigger, and 1 high, on the Ground layer with the given tag, so
        // respawn searches can find it.
        Level1.Box(go, w, 1, false);
    }

    [Fact]
    public void Level3BoxesCarryLoopMoveCameraAndPower()
    {
        ControlPlayer p = Level3();
        GameObject plat = Enter(Platform);
        plat.transform.position += new Vector3(1, 0, 0);
        Engine.Step(0.02f);
        Assert.Equal(plat.transform, p.transform.parent);
        // The player is a child of the platform, so moving the platform by 1 carries the player to
        // x 1.
        Assert.Equal(1f, p.transform.position.x, 2);
        p.transform.position = new Vector3(-2, 0, 0);
        // Moved away to x -2, the player loses its parent within one frame.
        Engine.Step(0.02f);
        Assert.Null(p.transform.parent);
        Enter(LoopLR);
        Assert.True(gpc.isSpawEnmLoopLeftRight);
        Assert.True(Enter(StopLoop) == null);
        Assert.False(gpc.isSpawEnmLoopLeftRight);
        Enter(Power);
        Assert.True(map3.itemBulletPower.activeSelf);
        // The camera box sends the camera to posMap3, and it arrives within 1.1 s.
        GameManager.Instance.sfp.posMap3 = new Vector3(0, 10, -10);
        Enter(CameraBox);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(0, 10, -10), Camera.main.transform.position);
    }

    [Fact]
    public void OneEnemyBoxesSpawnVariantTwoOnlyOnTheThird()
    {
        Level3();
        string seen = "";
        for (int i = 0; i < 4; i++)
        {
            Enter(OneEnemy);
            // Each entry records how many E2 and E4 clones exist. "01 02 12 13" means the first,
            // second and fourth entries each add an E4, and only the third adds an E2.
            seen += Clones("E2").Length + "" + Clones("E4").Length + " ";
        }
        Assert.Equal("01 02 12 13 ", seen);
    }

    [Fact]
    public void FollowBoxesSetTheThreePlacesAndSpawnThere()
    {
        Level3();
        // Each Follow entry moves posSpawEnem to the next place in this order. 3.1 s later there
        // is a single Loop clone, at the last place.
        Vector3[] places = { new Vector3(-4.6f, 36f, 0), new Vector3(4.38f, 43f, 0), new Vector3(4.38f, 45f, 0) };
        foreach (Vector3 place in places)
        {
            Enter(Follow);
            Assert.Equal(place, gpc.posSpawEnem);
        }
        Engine.Run(3.1f);
        Assert.Equal(places[2], Assert.Single(Clones("Loop")).transform.position);
    }

    [Theory]
    [InlineData(true, 2.1f, true)]
    [InlineData(false, 2.1f, false)]
    [InlineData(true, 0f, false)]
    public void StoneKillsOnlyWhileFallingAndMortal(bool seen, float wait, bool dies)
    {
        Level3();
        // The rows differ in wait and sprite. Waiting 2.1 s gets the player past its two-second
        // spawn immortality, and then a stone starting at y 1.5 with a SpriteRenderer kills it
        // within 0.5 s. With no wait the same stone does not kill. A stone without a renderer,
        // placed at y 0, does not kill either.
        Engine.Run(wait);
        GameObject stone = Level1.Make("Stone", 0, seen ? 1.5f : 0f);
        stone.tag = Stone;
        Level1.Box(stone, 0.5f, 0.5f, true);
        if (seen)
            stone.AddComponent<SpriteRenderer>();
        stone.AddComponent<StoneFallingDown>();
        Engine.Run(0.5f);
        Assert.Equal(dies, GameContext.playerDie);
    }

    [Fact]
    public void Level3DeathRespawnsOnNearbyGround()
    {
        ControlPlayer p = Level3();
        // With the ground at y -1, the new player appears at (2, 0), one unit above it. The old
        // player is destroyed 1.6 s after death.
        Ground().position = new Vector3(2, -1, 0);
        p.PlayerDie();
        Engine.Run(1.6f);
        Assert.True(p == null);
        Assert.True(Vector3.Distance(new Vector3(2, 0, 0), GameManager.staticPlayer.transform.position) < 0.01f);
    }

    [Theory]
    [InlineData(true, true, -3.2f, 2f)]
    [InlineData(false, true, 0f, -1f)]
    [InlineData(false, false, 5.8f, -1f)]
    public void RespawnSearchOrderAndClamps(bool near, bool ray, float x, float y)
    {
        ControlPlayer p = Level3();
        // The real ground is moved far away, so only these blocks count. A near block at (-3.7, 1)
        // gives (-3.2, 2). Without it, the platform-tagged block at (0, -2) gives (0, -1). Without
        // both, the block at (6, -2) gives (5.8, -1). The block at (-2, 2.5) is never picked.
        Ground().position = new Vector3(20, -50, 0);
        if (near)
            Block(-3.7f, 1, 2, "Untagged");
        if (ray)
            Block(0, -2, 1, Platform);
        Block(-2, 2.5f, 1, "Untagged");
        Block(6, -2, 1, "Untagged");
        p.PlayerDie();
        Assert.Equal(new Vector3(x, y, 0), gm.posPlayerBornMap3);
    }

    static BackgroundMusic Music()
    {
        GameObject go = new GameObject("Music");
        go.AddComponent<AudioSource>();
        return go.AddComponent<BackgroundMusic>();
    }

    [Fact]
    public void BackgroundMusicKeepsOneAndPlaysSwapsStopsMutes()
    {
        BackgroundMusic music = Music();
        BackgroundMusic copy = Music();
        Engine.Step(0.02f);
        // The second BackgroundMusic is gone one frame later, and the first stays the Instance.
        Assert.True(copy == null);
        Assert.Equal(music, BackgroundMusic.Instance);
        AudioClip clip = new AudioClip();
        music.PlayClip(clip);
        Assert.Equal(clip, music._as.clip);
        Assert.True(music._as.isPlaying);
        // MuteMusic stops playback and setMusic starts it again, with stateMusic unset.
        music.MuteMusic();
        Assert.False(music._as.isPlaying);
        music.setMusic();
        Assert.True(music._as.isPlaying);
        music.StopMusic();
        Assert.False(music._as.isPlaying);
    }

    [Fact]
    public void MutedMusicNeverStarts()
    {
        BackgroundMusic music = Music();
        music._as.clip = new AudioClip();
        // A stateMusic of 1 keeps both setMusic and PlayClip from starting playback.
        PlayerPrefs.SetInt(GameContext.stateMusic, 1);
        music.setMusic();
        Assert.False(music._as.isPlaying);
        music.PlayClip(new AudioClip());
        Assert.False(music._as.isPlaying);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void SoundHonoursMuteAndScoreTotals(int state, int shots)
    {
        Level1.World(1);
        // A stateSound of 0 lets the one-shot play and 1 suppresses it. AddScore adds to the
        // total: 100 + 50 = 150.
        PlayerPrefs.SetInt(GameContext.stateSound, state);
        SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
        Assert.Equal(shots, SoundManager.current.GetComponent<AudioSource>().oneShots.Count);
        ScoreManager.current.AddScore(100);
        ScoreManager.current.AddScore(50);
        Assert.Equal(150, GameContext.totalScore);
    }

    [Fact]
    public void FadeClearsDeactivatesAndRestarts()
    {
        GameObject go = new GameObject("Fx");
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        Fade fade = go.AddComponent<Fade>();
        // After 4 s the object is still active but almost transparent. By 5 s it is inactive with
        // alpha exactly 0.
        Engine.Run(4f);
        Assert.True(go.activeSelf && sr.color.a < 0.1f);
        Engine.Run(1f);
        Assert.False(go.activeSelf);
        Assert.Equal(0f, sr.color.a);
        fade.SetDefaulColor();
        go.SetActive(true);
        Engine.Step(0.02f);
        // After SetDefaulColor and reactivation, one frame of fading starts again from almost
        // opaque.
        Assert.InRange(sr.color.a, 0.9f, 0.99f);
    }

    [Fact]
    public void GetAngleFollowsTargetEachFrame()
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(-1, 0, 0);
        GetAngle ga = new GameObject("Gun").AddComponent<GetAngle>();
        ga.target = target.transform;
        Engine.Step(0.02f);
        // With the gun at the origin, a target at (-1, 0) gives 90 and one at (1, -1) gives 135,
        // recomputed in the next frame.
        Assert.Equal(90f, ga.angle, 2);
        target.transform.position = new Vector3(1, -1, 0);
        Engine.Step(0.02f);
        Assert.Equal(135f, ga.angle, 2);
    }

    [Fact]
    public void DestroyObjRemovesItsObjectOnTheClipEvent()
    {
        GameObject go = new GameObject("Explosion");
        Animator anim = go.AddComponent<Animator>();
        anim.SetEvent("End", "DestroyObject");
        go.AddComponent<DestroyObj>();
        // Playing the clip fires the DestroyObject event, and the object is destroyed in the same
        // frame.
        anim.Play("End");
        Engine.Step(0.02f);
        Assert.True(go == null);
    }

    [Fact]
    public void GameContextResetsAndWin()
    {
        GameContext.isBulletM = GameContext.isBulletB = GameContext.isReady = true;
        GameContext.fireRatePlayer = GameContext.FIRE_RATE_BULLET_R;
        // resetPlayer clears the weapon flags and isReady and restores FIRE_RATE.
        GameContext.resetPlayer();
        Assert.False(GameContext.isBulletM || GameContext.isBulletB || GameContext.isReady);
        Assert.Equal(GameContext.FIRE_RATE, GameContext.fireRatePlayer);
        GameContext.currentLevel = 2;
        GameContext.totalLife = 0;
        GameContext.totalScore = 500;
        GameContext.countTriggerBoxItemPower = GameContext.countTriggerBoxEnemyLoop = 3;
        GameContext.gameOver = true;
        // ResetGame sets life to 2, score to 0 and both box counters to 0, sets isReady, clears
        // gameOver, and keeps the current level.
        GameContext.ResetGame();
        Assert.True(GameContext.isReady && !GameContext.gameOver);
        Assert.Equal((2, 0, 0, 0, 2), (GameContext.totalLife, GameContext.totalScore, GameContext.countTriggerBoxItemPower, GameContext.countTriggerBoxEnemyLoop, GameContext.currentLevel));
        GameContext.totalScore = 70;
        GameContext.isCompleteLevel = true;
        GameManager.numberGunBoss = 2;
        // ResetRound zeroes numberGunBoss and clears isCompleteLevel, but keeps the score.
        // SetGameWin then moves the level from 2 to 3.
        GameContext.ResetRound();
        Assert.Equal((0, 70, 2, false), (GameManager.numberGunBoss, GameContext.totalScore, GameContext.totalLife, GameContext.isCompleteLevel));
        GameContext.SetGameWin();
        Assert.True(GameContext.gameWin);
        Assert.Equal(3, GameContext.currentLevel);
    }
}

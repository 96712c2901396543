/*
 * Tests the game's enemy types in a small scene built by hand. Setup places a player that neither
 * moves nor gets hit and stops the camera from following it. Enemy and the builders for each type
 * give every enemy a sprite, a trigger box, animator events, a score, effects and bullet origins.
 * Time moves only through Engine.Step in 0.02 s frames: Shots collects objects that appear from
 * one frame to the next, and Track samples a value after each frame. Hits are trigger boxes tagged
 * as player bullets that last one frame, and results are read from the score, the sound manager's
 * one-shot list and which objects survive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Level1;

public class EnemyTests : SceneTest
{
    const string A = "cAc/HgM3QBE=", B = "cAc/HgM3QBFqAg4xWhw=", Attack = "VAE4FQ==", Down = "VwYnLwE/QA0VEwgkXA04LwM5RQY=", Corner = "VwYnLwE/QA14";

    /// <summary>
    /// A static total that the assertions read as points earned in the current test, for example 0
    /// until a kill and then the enemy's score.
    /// </summary>
    static int Score => GameContext.totalScore;

    /// <summary>
    /// DestroyObj clones of this prefab are how the tests see that a death effect was spawned
    /// (counted in GunBoss2FiresAndTheLastWakesBoss2, positioned in
    /// ShooterFiresBurstsOfThreeAndDies).
    /// </summary>
    static GameObject Fx() => Prefab<DestroyObj>("Fx", "", 0).gameObject;

    /// <summary>
    /// Counts matching clips on the manager's AudioSource one-shot list, so a clip played twice
    /// counts 2.
    /// </summary>
    static int Sounds(string clip) => SoundManager.current.GetComponent<AudioSource>().oneShots.Count(c => c.name == clip);

    /// <summary>
    /// The engine steps before each sample, so the first value comes after 0.02 s and not from the
    /// starting state; 40 frames cover 0.8 s.
    /// </summary>
    static List<float> Track(int frames, System.Func<float> f) => Enumerable.Range(0, frames).Select(i => { Engine.Step(0.02f); return f(); }).ToList();

    // A still player at (x, y) that nothing hits; the camera stays at x 0.
    void Setup(float x = -3, float y = 0, int level = 1)
    {
        ControlPlayer p = Spawn(level);
        p.enabled = false;
        p.GetComponent<BoxCollider2D>().enabled = false;
        p.transform.position = new Vector3(x, y);
        Camera.main.GetComponent<SmoothFollowPlayer>().enabled = false;
    }

    // n player bullets on c in one frame, gone the next.
    static void Hit(Component c, int n = 1)
    {
        var p = c.transform.position;
        // ToList creates all n triggers before the step. A lazy Select would build them only
        // inside ForEach, after the frame, and they would hit nothing.
        var hits = Enumerable.Range(0, n).Select(i => Trigger(TagBulletPlayer, p.x, p.y, 0.2f, 0.2f)).ToList();
        Engine.Step(0.02f);
        hits.ForEach(h => h.SetActive(false));
    }

    // The Ts that became live in these frames.
    static List<T> Shots<T>(float seconds) where T : Object
    {
        var all = new List<T>();
        T[] last = Object.FindObjectsOfType<T>();
        // The bound gives seconds × 50 steps of 0.02 s, rounded: 1.2 s gives i < 59.5, which is 60
        // steps, and 0.1 s gives 5 steps.
        for (int i = 0; i < seconds * 50 - 0.5f; i++)
        {
            Engine.Step(0.02f);
            var now = Object.FindObjectsOfType<T>();
            // Only objects missing from the previous frame's list count, so an object that
            // disappears and comes back counts again.
            all.AddRange(now.Except(last));
            last = now;
        }
        return all;
    }

    // Sprite, trigger box, animator with events (state, function, ...).
    static T Enemy<T>(float x, float y, params string[] events) where T : Component
    {
        var go = Make("Enemy", x, y);
        go.AddComponent<SpriteRenderer>();
        var a = go.AddComponent<Animator>();
        // The events are read as (state, function) pairs. A list with an odd length throws on the
        // last index.
        for (int i = 0; i < events.Length; i += 2)
            a.SetEvent(events[i], events[i + 1]);
        Box(go, 0.5f, 1f, true);
        if (typeof(T) == typeof(EnemyRunner))
            go.AddComponent<Prime31.CharacterController2D>().platformMask = 1 << Ground;
        return go.AddComponent<T>();
    }

    static EnemyNupShooting Nup(int type, float x, float y)
    {
        var n = Enemy<EnemyNupShooting>(x, y, StateFire, "SpawBullet", "VwYnLwYmQg0rAg==", "CheckCorner", Corner, "SpawBullet2", Down, "SpawBullet2");
        n.GetComponent<BoxCollider2D>().enabled = false;
        n.typeEnem = type;
        n.needCheck = true;
        n.score = 100;
        n.posBullet = n.transform;
        n.effDestroy = Fx();
        return n;
    }

    static EnemyMap3 Map3(float x)
    {
        var e = Enemy<EnemyMap3>(x, 1, Attack, "SpawBullet");
        e.score = 100;
        e.effDie = Fx();
        e.bullet = Prefab<BulletEnemyMap3>("B3", "", 0.2f).gameObject;
        e.posBullet = e.transform;
        // The child sits 2 below the enemy, so at y 1 it is at world y -1, which is the posY the
        // first bullet gets in Map3BobsFiresAndDiesInItsAttack.
        e.posBulletMove = Make("To", 0, -2, e.transform).transform;
        return e;
    }

    static GunBoss2 Gun(float x, GameObject boss2)
    {
        var g = Enemy<GunBoss2>(x, 2, "XRgvHg==", "Fire");
        g.needFire = true;
        g.score = 300;
        g.boss2 = boss2;
        g.effDestroy = Fx();
        g.bullet = Prefab<BulletEnemy>("BG", "", 0.2f).gameObject;
        // There are two muzzles, the gun itself and a child 1 to its right. Guns at x 1 and 4
        // therefore shoot from x 1, 2, 4 and 5.
        g.arrPosBullet = new[] { g.transform, Make("P", 1, 0, g.transform).transform };
        return g;
    }

    [Fact]
    public void ShooterFiresBurstsOfThreeAndDies()
    {
        Setup();
        var e = Shooter(1, 0);
        e.effDestroy = Fx();
        // 60 frames take in the first burst of three. After that the enemy stays silent for the
        // next 1.8 s and fires again within the 0.6 s after that.
        var s = Shots<BulletEnemy>(1.2f);
        Assert.Equal(3, s.Count);
        Assert.All(s, b => Assert.Equal(Vector3.left, b.vectorMove));
        // The player is at x -3, on the enemy's left, and the enemy's x scale is negative.
        Assert.True(e.transform.localScale.x < 0);
        Assert.Empty(Shots<BulletEnemy>(1.8f));
        Assert.NotEmpty(Shots<BulletEnemy>(0.6f));
        // Two bullets in the same frame are enough. The death effect appears 0.3 right of and 0.5
        // above the enemy at (1, 0).
        Hit(e, 2);
        Engine.Run(0.2f);
        Assert.True(e == null);
        Assert.Equal(100, Score);
        Assert.Equal(1, Sounds("enemyDie"));
        Assert.Equal(new Vector3(1.3f, 0.5f), Object.FindObjectsOfType<DestroyObj>().Single().transform.position);
    }

    // shot: 0 none, 1 level, 2 aimed at the player.
    [Theory]
    [InlineData(1, -4.1f, 0f, 0)]
    [InlineData(3, -5.9f, 0f, 1)]
    [InlineData(3, -6.1f, 0f, 0)]
    [InlineData(1, -2f, 0.9f, 2)]
    [InlineData(1, -2f, 0.85f, 1)]
    public void ShooterRangeAndAim(int level, float x, float y, int shot)
    {
        Setup(x, y, level);
        var e = Shooter(1, 0);
        var s = Shots<BulletEnemy>(0.1f);
        // Rows 1 to 3 show range by level. At level 1 a player 5.1 away gets no shot. At level 3 a
        // player 6.9 away gets shot, but one 7.1 away does not.
        Assert.Equal(shot > 0, s.Any());
        Assert.Equal(shot == 2, Playing(e, StateFireCorner));
        if (shot > 0)
            Assert.Equal(shot == 2 ? new Vector3(x - 1.3f, y - 0.1f).normalized : Vector3.left, s.Single().vectorMove);
    }

    [Fact]
    public void ShooterWakesAndLeaves()
    {
        Setup(9);
        EnemyShooting e = Shooter(7, 0), seen = Shooter(2, 0);
        var start = Trigger(B, 7, 0);
        Hit(e);
        // seen is 7 units from the player at x 9, so every bullet here is e's. None appear while
        // the box tagged B still overlaps e.
        Assert.Empty(Shots<BulletEnemy>(1f));
        start.SetActive(false);
        Assert.NotEmpty(Shots<BulletEnemy>(0.5f));
        // One frame inside a box tagged A removes e, which is checked one frame after the box is
        // gone.
        var far = Trigger(A, 7, 0);
        Engine.Step(0.02f);
        far.SetActive(false);
        Engine.Step(0.02f);
        Assert.True(e == null);
        // seen, at x 2, is gone one frame after the camera moves to x 20.
        Camera.main.transform.position = new Vector3(20, 0, -10);
        Engine.Step(0.02f);
        Assert.True(seen == null);
    }

    [Fact]
    public void NupType1FiresSidewaysAndDies()
    {
        Setup();
        EnemyNupShooting n = Nup(1, 1, 0), m = Nup(1, 4, 0);
        // No bullets come while isReady is false. Once it is true, 5.1 s gives three shots to the
        // left.
        Assert.Empty(Shots<BulletEnemy>(0.5f));
        n.isReady = true;
        var s = Shots<BulletEnemy>(5.1f);
        Assert.Equal(3, s.Count);
        Assert.All(s, b => Assert.Equal(Vector3.left, b.vectorMove));
        GameManager.staticPlayer.transform.position = new Vector3(3, 0);
        Assert.Equal(Vector3.right, Shots<BulletEnemy>(2.6f).Single().vectorMove);
        Assert.True(n.transform.localScale.x < 0);
        n.isReady = false;
        Hit(n);
        // A hit while the enemy is not ready scores nothing.
        Assert.Equal(0, Score);
        n.isReady = true;
        Hit(n);
        EventDispatcher.Instance.PostEvent(EventID.OnDestroyObj);
        Engine.Run(0.2f);
        Assert.True(n == null && m == null);
        EventDispatcher.Instance.PostEvent(EventID.OnDestroyObj);
        Assert.Equal(200, Score);
    }

    [Theory]
    [InlineData(2f, Down)]
    [InlineData(1.1f, Corner)]
    public void NupOtherTypesAim(float y, string state)
    {
        Setup(-2);
        var n = Nup(2, 1, y);
        n.isReady = true;
        // The enemy at (1, y) aims at the player at (-2, 0), so the direction is (-3, -y)
        // normalized. The row with y 2 plays Down and the row with y 1.1 plays Corner.
        Assert.Equal(new Vector3(-3, -y).normalized, Shots<BulletEnemy>(0.1f).Single().vectorMove);
        Assert.True(Playing(n, state));
    }

    [Fact]
    public void RunnerRunsAndDiesOutOfItsBound()
    {
        Setup();
        var r = Enemy<EnemyRunner>(3, 0);
        r.score = 100;
        r.effDestroy = Fx();
        Trigger(B, 3, 0);
        // Inside the B box the first hit scores nothing, and after 0.5 s the runner has moved left
        // past x 2.5 with a positive x scale. A second hit kills it for 100.
        Hit(r);
        Engine.Run(0.5f);
        Assert.True(r.transform.position.x < 2.5f && r.transform.localScale.x > 0);
        Assert.Equal(0, Score);
        Hit(r);
        Engine.Run(0.2f);
        Assert.True(r == null);
        Assert.Equal(100, Score);
    }

    [Theory]
    [InlineData(1, A, true)]
    [InlineData(-1, B, true)]
    [InlineData(1, "cAcyNA4z", true)]
    [InlineData(1, "ZQk+FRU=", false)]
    public void RunnerBoundsDeadBoxAndWater(int side, string tag, bool removed)
    {
        Setup(-3 * side);
        var r = Enemy<EnemyRunner>(3 * side, 0);
        // The box lies between the runner and the player. Boxes tagged A, B and the deadly tag
        // remove it within 2 s. The box with the water tag used in PlayerTests does not, and the
        // runner then stays right of x 1.
        Trigger(tag, side, 0);
        Engine.Run(2f);
        Assert.Equal(removed, r == null);
        Assert.True(removed || r.transform.position.x > 1);
    }

    [Theory]
    [InlineData(1, 0f)]
    [InlineData(5, 0.3f)]
    [InlineData(2, 1.2f)]
    public void RunnerJump(int seed, float height)
    {
        Setup();
        var r = Enemy<EnemyRunner>(3, 0);
        Engine.Run(0.3f);
        float x = r.transform.position.x;
        // Seeding fixes the random draw inside Jump, so each seed gives one peak: seed 1 no jump,
        // seed 5 0.3 and seed 2 1.2. Only the runner that does not jump goes on gaining x.
        Random.InitState(seed);
        r.Jump();
        Assert.InRange(Track(40, () => r.transform.position.y).Max(), height - 0.1f, height);
        Assert.Equal(height == 0, r.transform.position.x > x);
    }

    [Fact]
    public void Map3BobsFiresAndDiesInItsAttack()
    {
        Setup();
        var e = Map3(2);
        Assert.Equal(-1f, Shots<BulletEnemyMap3>(0.1f).Single().posY);
        var ys = Track(20, () => e.transform.position.y);
        // It bobs 0.02 from peak to peak over 20 frames, checked to 4 decimals.
        Assert.Equal(0.02f, ys.Max() - ys.Min(), 4);
        Engine.Run(0.6f);
        // A hit outside the attack state does not kill it. It stays silent for 2.9 s and fires
        // again within the next 4.2 s. Only a hit while the state is Attack kills it.
        Hit(e);
        Assert.Empty(Shots<BulletEnemyMap3>(2.9f));
        Assert.NotEmpty(Shots<BulletEnemyMap3>(4.2f));
        while (!Playing(e, Attack))
            Engine.Step(0.02f);
        Hit(e);
        Assert.True(e == null);
        Assert.Equal(100, Score);
    }

    [Fact]
    public void Map3VisibleAfter30sFiresOneShot()
    {
        Setup();
        var e = Map3(8);
        // At x 8 it does not fire for 30 s. Moved to x 2, near the camera at x 0, it fires exactly
        // once in 3 s.
        Assert.Empty(Shots<BulletEnemyMap3>(30f));
        e.transform.position = new Vector3(2, 1);
        Assert.Single(Shots<BulletEnemyMap3>(3f));
    }

    [Fact]
    public void GunBoss2FiresAndTheLastWakesBoss2()
    {
        var boss = new GameObject("Boss2");
        boss.SetActive(false);
        GunBoss2 g = Gun(1, boss), h = Gun(4, boss);
        Setup();
        var s = Shots<BulletEnemy>(3.1f);
        Assert.Equal(new[] { 1f, 2, 4, 5 }, s.Select(b => b.transform.position.x).OrderBy(x => x));
        Assert.All(s, b => Assert.Equal(Vector3.down, b.vectorMove));
        GameContext.isReady = false;
        Assert.Empty(Shots<BulletEnemy>(3.1f));
        // All 19 bullets land in a single frame and still score nothing. The 20th hit kills the
        // gun: its box turns off, it scores 300, one death sound plays and one effect appears.
        Hit(g, 19);
        Assert.Equal(0, Score);
        Hit(g);
        Assert.False(g.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(300, Score);
        Assert.Equal(1, Sounds("enemyDie"));
        Assert.Single(Object.FindObjectsOfType<DestroyObj>());
        // Boss2 stays inactive while gun h is alive. After h takes 20 hits, boss2 becomes active.
        Assert.False(boss.activeSelf);
        Hit(h, 20);
        Assert.True(boss.activeSelf);
    }

    [Fact]
    public void HandSwingsUntilHealthBossScoresOnce()
    {
        Setup();
        var go = Make("Hand", 0, 2);
        var t = go.transform;
        for (int i = 0; i < 4; i++)
            t = Make("Tay", 0, -0.5f, t).transform;
        var hand = go.AddComponent<Hand>();
        var boss = Enemy<HealthBoss>(2, 2);
        boss.health = 2;
        boss.score = 500;
        boss._tay = hand;
        // This maps the z angle into [-180, 180). For example, 270 becomes (450 % 360) - 180 =
        // -90.
        var z = Track(125, () => (go.transform.localRotation.eulerAngles.z + 180) % 360 - 180);
        Assert.Equal(90f, z.Max(), 2);
        // This counts the frames where the swing first drops below -89.99, which happens twice in
        // 125 frames (2.5 s).
        Assert.Equal(2, z.Where((a, i) => a < -89.99f && z[i - 1] >= -89.99f).Count());
        Hit(boss);
        // Four hits take the boss with health 2 down. The hand is destroyed, 500 is scored only
        // once, and destroyBullet plays twice.
        Hit(boss, 3);
        Assert.True(hand == null);
        Assert.Equal(500, Score);
        Assert.Equal(2, Sounds("destroyBullet"));
    }
}

// The host's part that Unity plays from a scene file: a level-1 scene built in code, and the
// pieces it is made of.
using Prime31;
using UnityEngine;

public static class Level1
{
    /// <summary>
    /// Layer numbers; masks come from shifting them, so Ground gives 1 &lt;&lt; 8 = 256 and OneWay
    /// gives 1 &lt;&lt; 10 = 1024.
    /// </summary>
    public const int Ground = 8, Boundary = 9, OneWay = 10;
    public const string TagBulletPlayer = "cB0mHAIiYgQrCQIk", TagBulletEnemy = "cB0mHAIidwYvHR4=", TagEnemy = "dwYvHR4=";
    public const string TagItemPower = "YRgrB0c/Rg0nUBc5RQ04", StateFire = "VwYnLwE/QA0=", StateFireCorner = "VwYnLwE/QA0VEwgkXA04";
    public const string StatePlayerStandFire = "YRwrHgMJdAE4FQ==";

    /// <summary>
    /// With prefab true the object comes from Engine.Prefab; the position is set after parenting,
    /// so x and y are local to parent and z is 0.
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null, bool prefab = false)
    {
        GameObject go = prefab ? Engine.Prefab(name) : new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns the collider, centred on the object, so callers can go on to its gameObject, as
    /// Build does for the power box.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A prefab with a sprite, a trigger box and the given script.</summary>
    public static T Prefab<T>(string name, string tag, float size) where T : Component
    {
        GameObject go = Make(name, 0, 0, null, true);
        go.tag = tag;
        go.AddComponent<SpriteRenderer>();
        Box(go, size, size, true);
        return go.AddComponent<T>();
    }

    public static GameObject Player()
    {
        GameObject p = Make("Player", 0, 0, null, true);
        p.AddComponent<SpriteRenderer>();
        // Playing StatePlayerStandFire queues a Fire call on the player through the Animator's
        // event table.
        p.AddComponent<Animator>().SetEvent(StatePlayerStandFire, "Fire");
        p.AddComponent<Rigidbody2D>();
        Box(p, 0.5f, 1f, false);
        CharacterController2D cc = p.AddComponent<CharacterController2D>();
        cc.platformMask = 1 << Ground;
        cc.oneWayPlatformMask = 1 << OneWay;
        p.AddComponent<SetTweenAlpha>();
        ControlPlayer cp = p.AddComponent<ControlPlayer>();
        // Muzzle and wall probe sit 0.4 right of centre, outside the 0.5-wide box; posBulletS
        // shares the muzzle's place and carries the spread points.
        cp.posBullet = Make("posBullet", 0.4f, 0.1f, p.transform).transform;
        cp.checkWall = Make("checkWall", 0.4f, 0f, p.transform).transform;
        cp.posBulletS = Make("posBulletS", 0.4f, 0.1f, p.transform).transform;
        cp.arrPostBulletS = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            cp.arrPostBulletS[i] = Make("posS" + i, 0, 0, cp.posBulletS).transform;
            // (i - 1) * 15 turns the three spread points by -15, 0 and 15 degrees about z.
            cp.arrPostBulletS[i].localRotation = Quaternion.Euler(0, 0, (i - 1) * 15);
        }
        cp.layerBoudary = 1 << Boundary;
        cp.layerGround = 1 << Ground;
        return p;
    }

    /// <summary>An EnemyShooting whose fire states spawn its bullet, as the clips' events do.</summary>
    public static EnemyShooting Shooter(float x, float y, Transform parent = null, bool prefab = false)
    {
        GameObject go = Make("Shooter", x, y, parent, prefab);
        go.tag = TagEnemy;
        go.AddComponent<SpriteRenderer>();
        Animator anim = go.AddComponent<Animator>();
        // Both fire states queue a SpawBullet call on this object.
        anim.SetEvent(StateFire, "SpawBullet");
        anim.SetEvent(StateFireCorner, "SpawBullet");
        Box(go, 0.5f, 1f, true);
        EnemyShooting enemy = go.AddComponent<EnemyShooting>();
        enemy.score = 100;
        enemy.posBullet = Make("posBullet", -0.3f, 0.1f, go.transform).transform;
        enemy.effDestroy = Make("Explosion", 0, 0, null, true);
        return enemy;
    }

    public static GameManager Build()
    {
        // A level-1 world plus three shooters and a power box; it returns the GameManager so the
        // caller can drive its joystick.
        GameManager gm = World(1);
        for (int i = 0; i < 3; i++)
            Shooter(6 + 4 * i, 0);
        Box(Make("PowerBox", 1.5f, 0), 0.5f, 3f, true).gameObject.tag = TagItemPower;
        return gm;
    }

    /// <summary>The camera, ground, managers, pool, spawner and joystick of a level; the player
    /// spawns on the first frame.</summary>
    public static GameManager World(int level)
    {
        // GameContext is set before any component is added, so the Awake methods below, such as
        // GameManager's reading of currentLevel, see this run's values.
        GameContext.ResetGame();
        GameContext.resetPlayer();
        GameContext.isReady = true;
        GameContext.currentLevel = level;
        GameContext.isCompleteLevel = false;

        GameObject cam = Make("Camera", 0, 0);
        cam.transform.position = new Vector3(0, 0, -10);
        // Size 3 lets the view reach 3 units above and below the camera's centre.
        cam.AddComponent<Camera>().orthographicSize = 3f;
        SmoothFollowPlayer sfp = cam.AddComponent<SmoothFollowPlayer>();
        sfp.posBoss = new Vector3(30, 0, -10);

        GameObject ground = Make("Ground", 20, -1);
        ground.layer = Ground;
        // Centred at x = 20 with width 60, the ground runs from x = -10 to 50, with its top at y =
        // -0.5.
        Box(ground, 60, 1, false);

        GameObject sound = Make("Sound", 0, 0);
        sound.AddComponent<AudioSource>();
        SoundManager sm = sound.AddComponent<SoundManager>();
        sm.clipDestroyBullet = new AudioClip { name = "destroyBullet" };
        sm.clipEnemyDie = new AudioClip { name = "enemyDie" };
        sm.clipPlayerOnGround = new AudioClip { name = "playerOnGround" };
        sm.clipPlayerFire = new AudioClip { name = "playerFire" };
        sm.clipPlayerFireBulletL = new AudioClip { name = "playerFireBulletL" };
        sm.clipPlayerFireBulletS = new AudioClip { name = "playerFireBulletS" };
        sm.clipPlayerDie = new AudioClip { name = "playerDie" };
        Make("Score", 0, 0).AddComponent<ScoreManager>();

        GameObject poolObject = Make("Pool", 0, 0);
        // The pool stays inactive while its fields are filled: a component added to an inactive
        // object gets Awake only when the object is activated, so ObjecPooling.Awake sees all five
        // bullet prefabs set.
        poolObject.SetActive(false);
        ObjecPooling pool = poolObject.AddComponent<ObjecPooling>();
        pool.bulletR = Prefab<Bullet>("BulletR", TagBulletPlayer, 0.2f).gameObject;
        pool.bulletM = Prefab<Bullet>("BulletM", TagBulletPlayer, 0.2f).gameObject;
        pool.bulletL = Prefab<Bullet>("BulletL", TagBulletPlayer, 0.2f).gameObject;
        pool.bulletF = Prefab<Bullet>("BulletF", TagBulletPlayer, 0.2f).gameObject;
        pool.bulletEnemy = Prefab<BulletEnemy>("BulletEnemy", TagBulletEnemy, 0.2f).gameObject;
        poolObject.SetActive(true);

        GamePlayControl gpc = Make("GamePlayControl", 0, 0).AddComponent<GamePlayControl>();
        gpc.arrItemPower = new GameObject[5];
        // Types run 1 to 5 and sit at type - 1, the index SpawItemPowerBullet reads.
        for (int type = 1; type <= 5; type++)
        {
            ItemPowerBullet item = Prefab<ItemPowerBullet>("ItemPower" + type, "Untagged", 0.5f);
            item.typeBullet = type;
            gpc.arrItemPower[type - 1] = item.gameObject;
        }
        // Spawn points are children of the camera, so they move with the view: items 3 and 4 units
        // right of centre, enemies 5 right and 5 left.
        gpc.arrPosItem = new[] { Make("posItem0", 3, 0, cam.transform).transform, Make("posItem1", 4, 0, cam.transform).transform };
        gpc.arrPosRight = new[] { Make("posRight1", 5, 0, cam.transform).transform, Make("posRight2", 5, -1, cam.transform).transform };
        gpc.posLeft = Make("posLeft", -5, 0, cam.transform).transform;
        gpc.enemyLoop = Shooter(0, 0, null, true).gameObject;
        gpc.enemyBalo = gpc.enemyLoop;

        GameManager gm = Make("GameManager", 0, 0).AddComponent<GameManager>();
        gm.player = Player();
        gm.posPlayerBorn = Make("posPlayerBorn", -3, 0.5f, cam.transform).transform;
        // Camera z -10 plus this local 10 puts the spawn point, and so the player, at world z = 0,
        // level with the ground and enemies.
        gm.posPlayerBorn.localPosition += new Vector3(0, 0, 10);
        gm.joystick = Make("Joystick", 0, 0).AddComponent<EasyJoystick>();
        gm.objectPooling = pool;
        gm.sfp = sfp;
        return gm;
    }
}

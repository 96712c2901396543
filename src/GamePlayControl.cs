/*
 * Spawns enemies on a timer: every spawnRate seconds each enabled loop mode places one enemyLoop,
 * so several modes can fire in the same frame. The public Spaw methods place single enemies or
 * power items on request at the same spawn points.
 */
using UnityEngine;

public class GamePlayControl : MonoBehaviour
{
    public static GamePlayControl Instance;

    public int numberPosRight = 1;
    public bool isSpawEnmLoopLeft;
    public bool isSpawEnmLoopRight;
    public bool isSpawEnmLoopLeftRight;
    public bool isSpawEnmFollowPos;
    public Vector3 posSpawEnem;
    public GameObject enemyLoop;
    public GameObject enemyBalo;
    public GameObject[] arrEnemy;
    public GameObject[] arrItemPower;
    public Transform[] arrPosRight;
    public Transform posLeft;
    public Transform[] arrPosItem;
    public float spawnRate = 3f;

    /// <summary>
    /// Starts at 0, so the first Update spawns at once; with spawnRate 3, later spawns come on the
    /// first frames at or after t = 3, 6 and so on.
    /// </summary>
    private float nextSpawn;
    private bool spawnLeftNext = true;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Time.time < nextSpawn)
        {
            return;
        }
        nextSpawn = Time.time + spawnRate;
        if (isSpawEnmLoopRight)
        {
            // numberPosRight counts from 1, so 1 picks arrPosRight[0].
            Spawn(enemyLoop, arrPosRight[numberPosRight - 1].position);
        }
        if (isSpawEnmLoopLeft)
        {
            Spawn(enemyLoop, posLeft.position);
        }
        if (isSpawEnmLoopLeftRight)
        {
            // Alternates sides on each tick, starting on the left.
            Spawn(enemyLoop, spawnLeftNext ? posLeft.position : arrPosRight[0].position);
            spawnLeftNext = !spawnLeftNext;
        }
        if (isSpawEnmFollowPos)
        {
            Spawn(enemyLoop, posSpawEnem);
        }
    }

    public void SpawEnemBaloRight(int slot)
    {
        Spawn(enemyBalo, arrPosRight[slot - 1].position);
    }

    public void SpawOneEnemy(int type, bool right)
    {
        Spawn(arrEnemy[type - 1], right ? arrPosRight[0].position : posLeft.position);
    }

    /// <summary>
    /// typeBullet counts from 1, but pos is a direct index into arrPosItem.
    /// </summary>
    public void SpawItemPowerBullet(int typeBullet, int pos)
    {
        Spawn(arrItemPower[typeBullet - 1], arrPosItem[pos].position);
    }

    private void Spawn(GameObject prefab, Vector3 position)
    {
        Instantiate(prefab, position, Quaternion.identity);
    }
}

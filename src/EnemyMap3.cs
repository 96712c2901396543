/*
 * Makes the enemy bob up and down, attack on a random interval while it is on screen, and die only
 * to a trigger with one decoded tag, and only during its attack window. Start records the base
 * height and launches the bobbing coroutine. Update calls Fire only while the visibility callbacks
 * have set isEnable. Fire plays the attack state and sets canDestroy. SpawBullet launches the
 * bullet and starts delayIdle, which returns to the idle state after one second and clears
 * canDestroy.
 */
using UnityEngine;
using System.Collections;

public class EnemyMap3 : MonoBehaviour
{
    float fireRate = 4f;
    float nextTime;
    public int score;
    public Transform posBullet;
    public GameObject bullet;
    Animator anim;
    bool isEnable;
    public GameObject effDie;
    public Transform posBulletMove;
    float curPosY;
    bool canDestroy;

    void Start()
    {
        anim = GetComponent<Animator>();
        curPosY = transform.position.y;

        StartCoroutine(shakePosition());
    }

    /// <summary>
    /// The counter goes up once per end of frame, so the 20-frame cycle moves the enemy 0.02 up at
    /// frame 20 and back down at frame 30. The cycle repeats from there, and z is always forced to
    /// 0.
    /// </summary>
    IEnumerator shakePosition()
    {
        int time = 0;
        while (true)
        {
            time++;
            if(time % 20 == 0)
            {
                transform.position = new Vector3(transform.position.x, curPosY + 0.02f, 0f);
            }
            else if(time % 20 == 10)
            {
                transform.position = new Vector3(transform.position.x, curPosY, 0f);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void Update()
    {
        if(isEnable)
        Fire();
    }

    public void Fire()
    {
        if (Time.time > nextTime)
        {
            // The int overload of Random.Range excludes its maximum, so the next attack comes 4 to
            // 8 whole seconds later.
            fireRate = Random.Range(4, 9);

            nextTime = fireRate + Time.time;
            anim.Play(EncryptManager.getInstance().decode("VAE4FQ=="));
            // The enemy stays killable only from here until delayIdle clears this flag.
            canDestroy = true;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == EncryptManager.getInstance().decode("cB0mHAIiYgQrCQIk") && canDestroy)
        {
            SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
            ScoreManager.current.AddScore(score);
            Instantiate(effDie, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }

    public void SpawBullet()
    {
        GameObject bul = Instantiate(bullet, posBullet.position, Quaternion.identity);
        // The bullet receives only the target height taken from posBulletMove.
        bul.GetComponent<BulletEnemyMap3>().posY = posBulletMove.position.y;
        StartCoroutine(delayIdle());
    }

    IEnumerator delayIdle()
    {
        yield return new WaitForSeconds(1f);
        anim.Play(EncryptManager.getInstance().decode("WwwmFQ=="));
        canDestroy = false;
    }

    void OnBecameInvisible()
    {
        isEnable = false;
    }
    void OnBecameVisible()
    {
        isEnable = true;
    }

}

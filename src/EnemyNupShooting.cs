/*
 * Runs a pooled-bullet shooter enemy that the player can kill. Update is gated either by isReady
 * (when needCheck is set) or by isEnable, which the exit of one tagged trigger switches on. Type 1
 * turns to face the player, plays its fire state and waits on DelayFire. Other types play a second
 * state, and their aimed SpawBullet2 pauses the animator after every third shot. A tagged trigger
 * or the global OnDestroyObj event kills the enemy through Die, which scores once and tweens the
 * enemy before destroying it.
 */
using UnityEngine;
using System;
using System.Collections;

public class EnemyNupShooting : MonoBehaviour
{
    public int score;
    public GameObject bullet;
    public GameObject effDestroy;
    public Transform posBullet;
    Animator anim;
    Transform player;
    BoxCollider2D myBox;
    float nextFire;
    float fireRate = 2.5f;
    bool needFire = true;
    bool isEnable;
    public int typeEnem;
    public bool needCheck;
    [HideInInspector]
    public bool isReady;

    ObjecPooling op;
    /// <summary>
    /// This delegate is kept in a field and registered in Start, so any OnDestroyObj event
    /// dispatched afterwards sends this enemy through Die.
    /// </summary>
    Action<UnityEngine.Component, object> actionDestroy;

    void Awake()
    {
        anim = GetComponent<Animator>();
        myBox = GetComponent<BoxCollider2D>();
    }
    void Start()
    {
        actionDestroy = delegate(UnityEngine.Component sender, object param)
        {
            Die();
        };
        EventDispatcher.Instance.RegisterListener(EventID.OnDestroyObj, actionDestroy);

        op = GameManager.Instance.objectPooling;
        player = GameManager.staticPlayer.transform;
        // The spawn position is captured once here and reused by CheckCorner and as the base point
        // of the death tween.
        _position = transform.position;
    }

    void Update()
    {
        // When needCheck is set, only isReady and gameOver gate the update, and isEnable and
        // disableObj are ignored.
        if (needCheck)
        {
            if (!isReady || GameContext.gameOver) return;
        }
        else if (!isEnable || GameContext.gameOver || GameContext.disableObj) return;


        if (player != null)
        {
            if (typeEnem == 1)
                CheckFace();

            if(needFire)
                Fire();
        }
        else
            player = GameManager.staticPlayer.transform;
    }

    private void Fire()
    {
        if (Time.time > nextFire && !GameContext.playerDie)
        {
            // For example, a shot at Time.time 10 schedules the next one no earlier than 12.5.
            nextFire = Time.time + fireRate;
            if (typeEnem == 1)
            {
                anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA0=")));
                // Firing stays blocked until DelayFire restores needFire 2.5 seconds later.
                needFire = false;
                StartCoroutine(DelayFire());
            }
            else
            {
                anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwYmQg0rAg==")));
            }
        }
    }

    public void SpawBullet()
    {
        // The box collider is turned on at each shot and turned off again in DelayFire or
        // DelayFire2, so it is active only from the shot until that reset.
        myBox.enabled = true;

        GameObject currentBullet = op.GetPooledBulletEnemy();

        // The pooled bullet is reused, so its position and rotation are reset before it is
        // activated.
        currentBullet.transform.position = posBullet.position;
        currentBullet.transform.rotation = Quaternion.identity;
        currentBullet.SetActive(true);

        // isLeft comes from the last CheckFace call, which runs only for type 1.
        if (isLeft)
        {
            currentBullet.GetComponent<BulletEnemy>().vectorMove = Vector2.left;
        }
        else
        {
            currentBullet.GetComponent<BulletEnemy>().vectorMove = Vector2.right;
        }
    }
    int count;
    public void SpawBullet2()
    {
        myBox.enabled = true;
        
        GameObject currentBullet = op.GetPooledBulletEnemy();

        currentBullet.transform.position = posBullet.position;
        currentBullet.transform.rotation = Quaternion.identity;
        currentBullet.SetActive(true);

        // The bullet aims along the unit vector from the muzzle to the player's position at the
        // moment of the shot.
        Vector3 vectorMove = (player.transform.position - posBullet.position).normalized;
        currentBullet.GetComponent<BulletEnemy>().vectorMove = vectorMove;

        // After the third aimed shot the counter resets, firing stops and the animator freezes
        // until the named coroutine re-enables it.
        count++;
        if(count == 3)
        {
            count = 0;
            needFire = false;
            anim.enabled = false;
            StartCoroutine(EncryptManager.getInstance().decode("dg0mER4QWxovQg=="));
        }
    }

    bool isLeft;
    private void CheckFace()
    {
        if (player == null)
            player = GameManager.staticPlayer.transform;

        // Flipping the sign of the x scale turns the sprite toward the player. For example, a
        // scale of 1 with the player to the right becomes -1, and isLeft becomes false.
        if (transform.position.x <= player.position.x)
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            isLeft = false;
        }
        else
        {
            if (transform.localScale.x < 0)
            {
                transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            isLeft = true;
        }
    }

    Vector3 _position;
    public void CheckCorner()
    {
        // If the player is more than 1.1 units below the spawn height, the first state plays;
        // otherwise the second state plays.
        float subY = player.transform.position.y - _position.y;
        if (subY < -1.1f)
        {
            anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA0VEwgkXA04LwM5RQY=")));
        }
        else
            anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA14")));
    }

    IEnumerator DelayFire()
    {
        yield return new WaitForSeconds(2.5f);
        needFire = true;
        anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwkjQg==")));
        myBox.enabled = false;
    }

    /// <summary>
    /// Re-enables the animator after 2 seconds and disables the collider, then waits 2 more seconds
    /// before firing can resume.
    /// </summary>
    IEnumerator DelayFire2()
    {
        yield return new WaitForSeconds(2f);
        anim.enabled = true;
        anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwkjQg==")));
        myBox.enabled = false;
        yield return new WaitForSeconds(2f);
        needFire = true;
        StopCoroutine(EncryptManager.getInstance().decode("dg0mER4QWxovQg=="));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == EncryptManager.getInstance().decode("cB0mHAIiYgQrCQIk"))
        {
            // Enemies with needCheck ignore hits until isReady is set.
            if (needCheck)
            {
                if (isReady)
                    Die();
            }
            else
                Die();
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        // Leaving the first tagged collider activates the enemy, while leaving the second removes
        // it without awarding score.
        if (other.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBFqAg4xWhw="))
        {
            isEnable = true;
            anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwYmQg0rAg==")));
        }
        else if (other.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBE="))
        {
            Destroy(this.gameObject);
        }
    }

    bool isDie;
    void Die()
    {
        // This guard keeps a trigger hit and the global event from both awarding score or starting
        // a second death tween.
        if (isDie) return;
        isDie = true;
        ScoreManager.current.AddScore(score);
        SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
        anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwM/Vw==")));

        // The local position moves 0.3 right and 0.5 up from the spawn point over 0.15 seconds,
        // and MoveComplet then spawns the effect and destroys the enemy.
        LeanTween.moveLocal(this.gameObject, new Vector3(_position.x + 0.3f, _position.y + 0.5f, 1f), 0.15f).setOnComplete(MoveComplet);
    }

    void MoveComplet()
    {
        Instantiate(effDestroy, this.gameObject.transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }

    private void OnBecameInvisible()
    {
        // isEnable is set true only in OnTriggerExit2D, so leaving the screen halts the update
        // until that trigger fires again.
        isEnable = false;
    }
}

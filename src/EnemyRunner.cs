/*
 * Moves a ground enemy through Prime31's CharacterController2D. Each Update applies gravity and
 * damped horizontal speed, plays the run state while grounded and the air state otherwise. The
 * start direction is chosen toward the player's side, and the public Jump randomly turns the enemy
 * or makes it hop. On level 3, Run starts a timer coroutine that sets isFire. Update then calls
 * Fire, which stops the enemy, and DelayDisableFire restores its speed 0.6 seconds later. Hits
 * kill the enemy only after canDestroy has been armed by leaving one of two tagged colliders.
 */
using UnityEngine;
using System.Collections;
using Prime31;

/// <summary>
/// direction is DIR_LEFT or DIR_RIGHT, the way it runs.
/// </summary>
public class EnemyRunner : MonoBehaviour
{
    #region Properties

    private const int DIR_LEFT = 1;
    private const int DIR_RIGHT = 2;

    public int score;

    [HideInInspector]
    private float normalizedHorizontalSpeed;
    private CharacterController2D _controller;
    private Animator _animator;
    private Vector3 _velocity;
    int direction;
    GameObject player;
    public bool isJump;
    public GameObject effDestroy;
    ObjecPooling op;
    public Transform posBullet;
    public bool needFire;

    int curLevel;
    public bool canDestroy;
    bool onWater;
    bool isFire;
    bool isNeedUpdateDir;
    public bool needCheckBecame;
    bool isEnable;

    public float gravity = -25f;
    public float runSpeed = 2f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    public float jumpHeight = 3f;

    #endregion

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();
    }

    void Start()
    {
        op = GameManager.Instance.objectPooling;
        player = GameManager.staticPlayer;

        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;

        SetDir();

        curLevel = GameContext.currentLevel;

        if(curLevel == 3)
            needFire = true;
    }

    void onControllerCollider(RaycastHit2D hit)
    {
        if (hit.normal.y == 1f)
        {
            return;
        }
    }

    void onTriggerEnterEvent(Collider2D col)
    {
        // canDestroy is cleared right after Die, so further hits do not award score again.
        if(col.gameObject.tag == EncryptManager.getInstance().decode("cB0mHAIiYgQrCQIk") && canDestroy)
        {
            Die();
            canDestroy = false;
        }
        if(col.gameObject.tag == EncryptManager.getInstance().decode("ZQk+FRU="))
        {
            print(EncryptManager.getInstance().decode("RhojFwAzQEg9ERMzQEg="));
            // From here on Update returns at once, so the enemy stops moving and its animation
            // state is no longer changed.
            onWater = true;
            _animator.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLxMkWw8tFRUJRQk+FRU=")));
        }
        if(col.gameObject.tag == EncryptManager.getInstance().decode("cAcyNA4z"))
        {
           Destroy(this.gameObject);
        }
        // Which edge tag destroys the enemy depends on its current direction.
        if (direction == DIR_LEFT)
        {
            if (col.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBE="))
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (col.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBFqAg4xWhw=")) //  right
            {
                Destroy(this.gameObject);
            }
        }
       
    }

    void onTriggerExitEvent(Collider2D col)
    {
        // Leaving either edge collider arms canDestroy, so the enemy becomes killable once it has
        // entered the play area.
        if(col.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBFqAg4xWhw=") || col.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBE="))
        {
            canDestroy = true;
        }
    }
   
    void Update()
    {
        if(onWater)
        {
            return;
        }
        if (needCheckBecame && !isEnable)
            return;

        if (_controller.isGrounded)
        {
            if (!isFire)
            {
                _animator.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLxUjXA==")));
                Run();
                // isJump stays false until the first grounded running frame, and until then Jump
                // does nothing.
                isJump = true;
            }
            else
            {
                if(needFire)
                    Fire();
            }
        }
        else
        {
            _animator.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLw0jXxg=")));
        }

        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?

        // Velocity eases toward the target speed. For example, with grounded damping 20, a frame
        // time of 0.016 gives t = 0.32, so a velocity of 0 toward 2 becomes 0.64 in that frame.
        _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
        _velocity.y += gravity * Time.deltaTime;

        _controller.move(_velocity * Time.deltaTime);

        // Reading the velocity back from the controller carries any changes from collision
        // resolution into the next frame.
        _velocity = _controller.velocity;
    }

    void Fire()
    {
        normalizedHorizontalSpeed = 0;
        _animator.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA0=")));
        StartCoroutine(EncryptManager.getInstance().decode("dg0mER4SWxsrEgszdAE4FQ=="));
    }
    void Run()
    {
       
        // isNeedUpdateDir makes the speed and sprite flip apply once per direction change. Moving
        // left leaves a positive x scale, and moving right leaves a negative one.
        if (direction == DIR_LEFT && isNeedUpdateDir)
        {
            normalizedHorizontalSpeed = -1;
            if (transform.localScale.x < 0)
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            isNeedUpdateDir = false;
        }
        else if (direction == DIR_RIGHT && isNeedUpdateDir)
        {
            normalizedHorizontalSpeed = 1;
            if (transform.localScale.x > 0)
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            isNeedUpdateDir = false;
        }

        // While not firing on level 3, each grounded frame starts the timer coroutine named by the
        // decoded string.
        if (curLevel == 3 && !isFire)
            StartCoroutine(EncryptManager.getInstance().decode("dg0mER4QWxov"));
    }
    public void Jump()
    {
        if (!isJump)
            return;
        // The int overload returns 0, 1 or 2. A 0 reverses direction, a 1 gives a short hop and a
        // 2 gives a higher jump.
        int random = Random.Range(0, 3);
        if (random == 0)
        {
            if (direction == DIR_LEFT)
            {
                ChangeDir(DIR_RIGHT);
            }
            else
            {
                ChangeDir(DIR_LEFT);
            }
            Run();
        }
        else if (random == 1)
        {
            jumpHeight = 0.3f;
            // The take-off speed comes from v = sqrt(2hg). With h = 0.3 and g = 25 this gives
            // sqrt(15), about 3.87.
            _velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
        }
        else if (random == 2)
        {
            jumpHeight = 1.2f;
            // With h = 1.2 the take-off speed is sqrt(60), about 7.75.
            _velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
        }
    }

    void SetDir()
    {
        if (player == null)
        {
            player = GameManager.staticPlayer;
        }
        float playerPosToX = player.transform.position.x;
        float posX = this.transform.position.x;

        // An enemy to the right of the player heads left, so it always starts toward the player.
        if (posX > playerPosToX)
        {
            ChangeDir(DIR_LEFT);
        }
        else
        {
            ChangeDir(DIR_RIGHT);
        }
    }

    void ChangeDir(int _dir)
    {
        direction = _dir;
        isNeedUpdateDir = true;
    }
    #region
    void Die()
    {
        ScoreManager.current.AddScore(score);
        SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
        _animator.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwM/Vw==")));

        // The world position moves 0.5 right and 1.2 up over 0.1 seconds before the effect spawns
        // and the enemy is destroyed.
        LeanTween.move(this.gameObject, new Vector3(this.transform.position.x + 0.5f, this.transform.position.y + 1.2f, this.transform.position.z), 0.1f).setOnComplete(MoveComplet);
    }

    void MoveComplet()
    {
        Instantiate(effDestroy, this.gameObject.transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }
    #endregion
    public void DestroyObj()
    {
         Destroy(this.gameObject);
    }

    public void SpawBullet()
    {
        GameObject bullet = op.GetPooledBulletEnemy();

        // The pool may return null, and in that case the shot is skipped.
        if(bullet == null)
        {
            return;
        }

        bullet.transform.position = posBullet.position;
        bullet.transform.rotation = Quaternion.identity;
        bullet.SetActive(true);

        BulletEnemy bulletEne = bullet.GetComponent<BulletEnemy>();
        if(direction == DIR_LEFT)
        {
            bulletEne.vectorMove = Vector2.left;
        }
        else
        {
            bulletEne.vectorMove = Vector2.right;
        }
    }

    IEnumerator DelayDisableFire()
    {
        // needFire is cleared first, so Update does not call Fire again during the 0.6-second
        // pause.
        needFire = false;
        yield return new WaitForSeconds(0.6f);
        isFire = false;

        if (direction == DIR_LEFT)
        {
            normalizedHorizontalSpeed = -1;
        }
        else
        {
            normalizedHorizontalSpeed = 1;
        }
        StopCoroutine(EncryptManager.getInstance().decode("dg0mER4SWxsrEgszdAE4FQ=="));
    }

    IEnumerator DelayFire()
    {
        // The int overload waits 2 or 3 whole seconds.
        yield return new WaitForSeconds(Random.Range(2, 4));
        isFire = true;
        needFire = true;
        StopCoroutine(EncryptManager.getInstance().decode("dg0mER4QWxov"));
    }

    void OnBecameInvisible()
    {
        // The enemy is destroyed on leaving the screen only after it has been seen once, so one
        // spawned off screen survives until it first appears.
        if (isEnable)
            Destroy(this.gameObject);

        isEnable = false;
    }

    void OnBecameVisible()
    {
        isEnable = true;
    }
}

/*
 * Controls a boss gun that shares a counter with other guns. Every 3 seconds, while firing is
 * allowed, it replays an animation state, and tagged bullet hits wear down its health. When the
 * shared count in GameManager.numberGunBoss drops to zero or below, the assigned boss2 object is
 * activated.
 */
using UnityEngine;

public class GunBoss2 : MonoBehaviour {
    public int score;
    private float nextTime;
    private Animator anim;
    public Transform[] arrPosBullet;
    public GameObject bullet;
    public GameObject effDestroy;
    private bool isDestroy;
    private BoxCollider2D myBox;
    public GameObject boss2;
    public bool needFire;
    private float fireRate = 3f;
    public int health=20;

    // Use this for initialization
    void Awake()
    {
        anim = GetComponent<Animator>();
        myBox = GetComponent<BoxCollider2D>();

    }
    void Start () {
	}
	
    
	// Update is called once per frame
	void Update () {
        // The game must be running, unpaused and ready, and a destroyed gun stops updating
        // entirely.
        if (isDestroy || GameContext.gameOver == true || GameContext.isPause == true || GameContext.isReady == false)
            return;
        if (Time.time > nextTime && needFire == true && GameContext.isReady == true)
        {
            nextTime = Time.time + fireRate;
            anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("XRgvHg==")));
        }


      
       
	}
    void Fire()
    {
        for (int i = 0; i < arrPosBullet.Length; i++)
        {
            // Each spawn point gets one bullet that moves straight down, whatever the point's
            // rotation.
            GameObject tmp = Instantiate(bullet, arrPosBullet[i].position, arrPosBullet[i].localRotation);
            BulletEnemy script = tmp.GetComponent<BulletEnemy>();
            script.vectorMove = Vector3.down;
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == EncryptManager.getInstance().decode("cB0mHAIiYgQrCQIk") && isDestroy== false)
        {
            health--;
            SoundManager.current.PlaySound(SoundManager.current.clipDestroyBullet);
            // Health is compared with ==, so with the default of 20 the twentieth hit destroys the
            // gun; after that, isDestroy makes it ignore further hits.
            if (health == 0)
            {
                isDestroy = true;
                GameManager.numberGunBoss--;
                if (GameManager.numberGunBoss <= 0)
                {
                    boss2.SetActive(true);
                }
                ScoreManager.current.AddScore(score);
                SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
                // Disabling the collider stops further trigger events once the gun is destroyed.
                myBox.enabled = false;
                anim.Play(Animator.StringToHash(EncryptManager.getInstance().decode("Vg05BBU5Sw0u")));
                Instantiate(effDestroy, transform.position, Quaternion.identity);
            }
            
        }
    }
}

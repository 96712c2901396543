/*
 * Drives a stationary shooting enemy. While it is enabled and within range of the player, it turns
 * to face them, picks a straight or upward attack animation, and fires pooled bullets in bursts.
 * Range and height are measured from the position where it started, not its current position. A
 * hit from an object with the matching tag kills it once: it adds score, tweens aside, then spawns
 * a destroy effect and removes itself. Leaving the camera view or leaving a trigger with the other
 * matching tag also destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShooting : MonoBehaviour {

    public int score;
	public int health;
	public GameObject bullet;
	public GameObject effDestroy;
	public Transform posBullet;
	GameObject player;
	private bool needFire = true;
	private float fireRate = 0.5f;
	private float distanceToFire = 5.0f;
	Animator animEnemy;
	bool isCorner;
	bool isLeft;
	public int typeEnemy;
	bool isEnable;
	ObjecPooling op;
    Vector3 _position;
    // Use this for initialization
    void Awake()
	{
		animEnemy = GetComponent<Animator> ();
	}
	void Start () {
        op = GameManager.Instance.objectPooling;
		player = GameManager.staticPlayer;
        _position = transform.position;
    }
    float nextFireTime;
    int count;
	// Update is called once per frame
	void Update () {
		// Nothing runs until the enemy has become visible or has left the enabling trigger, and
		// everything stops while the player is dead or objects are globally disabled.
		if(!isEnable || GameContext.playerDie || GameContext.disableObj)
			return;
		if(player!=null)
		{
			CheckNeedFire ();
			if(needFire){
				Fire ();
			}
			else{
				animEnemy.Play (Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA0VEwgkXA04LwM5RQY=")));
			}
		}
		else{
			// Retries the player lookup every frame until GameManager has a player.
			player = GameManager.staticPlayer;
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == EncryptManager.getInstance().decode("cB0mHAIiYgQrCQIk") && isEnable)
		{
			Die ();
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBFqAg4xWhw="))
		{
			isEnable = true;
		}
		else if(other.gameObject.tag == EncryptManager.getInstance().decode("cAc/HgM3QBE="))
		{
			
			Destroy (this.gameObject);	
		}
	}
	void Fire()
	{
		if (Time.time > nextFireTime && GameContext.playerDie == false)
		{
			ChangeFace ();

			// Facing and animation are refreshed at most once per fireRate, which is 0.5 seconds.
			nextFireTime = Time.time+ fireRate;
		}
	}
	void ChangeFace()
	{
		if (transform.position.x >= player.transform.position.x)
		{
			if (transform.localScale.x > 0)
				transform.localScale = new Vector3 (-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
			isLeft = true;
		}
		else
		{
			if (transform.localScale.x < 0)
				transform.localScale = new Vector3 (-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
			isLeft = false;
		}
		// Example: a start y of 1.0 and a player y of 2.0 give 1.0, which is at least 0.9, so the
		// upward animation plays and later bullets are aimed straight at the player.
		float distance = player.transform.position.y - _position.y;

		if(distance>=0.9f)
		{
			animEnemy.Play (Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA0VEwgkXA04")));
			isCorner = true;
		}
		else{
			animEnemy.Play (Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwE/QA0=")));
			isCorner = false;
		}
	}
    IEnumerator DelayFire()
    {
        yield return new WaitForSeconds(2f);
        needFire = true;
        animEnemy.enabled = true;
    }
	public void SpawBullet()
	{
		GameObject tmp = op.GetPooledBulletEnemy ();
		tmp.transform.position = posBullet.position;	

        tmp.transform.rotation = posBullet.rotation;
    	tmp.SetActive(true);
		BulletEnemy bulletMove = tmp.GetComponent<BulletEnemy> ();
	
		if(isCorner)
		{
			Vector3 vectorDirection = (player.transform.position - posBullet.position).normalized;
			bulletMove.vectorMove = vectorDirection;
		}
		else if(isLeft)
		{
			bulletMove.vectorMove = Vector3.left;
		}	
		else
		{
			bulletMove.vectorMove = Vector3.right;
		}
        count++;
		// Every third bullet resets the counter and disables the animator; DelayFire turns the
		// animator back on after 2 seconds.
		if(count == 3)
		{
			count = 0;
			needFire = false;
			StartCoroutine(DelayFire());
			animEnemy.enabled = false;
		}
		
	}
	void CheckNeedFire()
	{
        float distance = Vector3.Distance(_position, player.transform.position);
        if (GameContext.currentLevel == 3)
        {
            // On level 3 the range rises to 7 and stays there for this enemy.
            distanceToFire = 7.0f;
        }
        if (distance < distanceToFire)
		{
			needFire = true;
		}
		else
		{
			needFire = false;
		}
	}
    bool isDie;
    void Die()
    {
        // Stops repeated hits from adding score a second time while the death tween runs.
        if (isDie) return;
        isDie = true;
        ScoreManager.current.AddScore(score);
        SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
        animEnemy.Play(Animator.StringToHash(EncryptManager.getInstance().decode("VwYnLwM/Vw==")));
        LeanTween.move(this.gameObject, new Vector3(_position.x + 0.3f, _position.y + 0.5f, 0f), 0.1f).setOnComplete(MoveComplet);     
    }
    void MoveComplet()
    {

        Instantiate(effDestroy, this.gameObject.transform.position, Quaternion.identity);
        Destroy(this.gameObject);

    }
    void OnBecameInvisible()
    {
          isEnable = false;
          if (this.enabled == true)
          {
             Destroy(this.gameObject);
          }
          
    }
    void OnBecameVisible()
    {
        isEnable = true;
    }
}

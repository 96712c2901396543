/*
 * Tracks a boss's health from tagged bullet hits; when health reaches zero, it awards score, plays
 * the death sound and destroys the linked Hand.
 */
using UnityEngine;

public class HealthBoss : MonoBehaviour {
    public int score;
    public int health;
    public Hand _tay;
    private bool isDestroy;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == EncryptManager.getInstance().decode("cB0mHAIiYgQrCQIk") && isDestroy == false)
        {
            health--;
            SoundManager.current.PlaySound(SoundManager.current.clipDestroyBullet);
            // Death happens only when health is exactly zero, and isDestroy then stops later hits
            // from counting.
            if (health == 0)
            {
                isDestroy = true;
                ScoreManager.current.AddScore(score);
                _tay.DestroyHand();
                SoundManager.current.PlaySound(SoundManager.current.clipEnemyDie);
            }
        }
    }
}

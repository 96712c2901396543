using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed;
    public Vector3 vectorMove;

    void Awake()
    {
        speed = GameContext.speedBulletPlayer;
    }

    void Update()
    {
        transform.Translate(vectorMove * speed * Time.deltaTime);
    }

    void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }
}

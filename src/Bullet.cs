/*
 * Moves a player bullet along vectorMove in its own rotated frame and deactivates it off-screen so
 * the pool can reuse it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed;
    public Vector3 vectorMove;

    void OnEnable()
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

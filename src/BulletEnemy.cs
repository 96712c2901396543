/*
 * Moves an enemy bullet along vectorMove in world space and deactivates it off-screen for reuse.
 */
using UnityEngine;

public class BulletEnemy : MonoBehaviour
{
    public Vector3 vectorMove;
    public float speed = 3f;

    void Update()
    {
        transform.position += vectorMove * speed * Time.deltaTime;
    }

    void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }
}

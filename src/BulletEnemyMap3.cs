/*
 * Moves straight up or down to height posY at speed units a second; MoveTowards never overshoots,
 * so the target is met exactly and the object is destroyed there.
 */
using UnityEngine;

public class BulletEnemyMap3 : MonoBehaviour
{
    public float posY;
    public float speed = 3f;

    void Update()
    {
        Vector3 pos = transform.position;
        Vector3 target = new Vector3(pos.x, posY, pos.z);
        transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
        if (transform.position == target)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Starts a stone falling once a camera first renders it, and destroys it once no camera sees it
 * any more.
 */
using UnityEngine;

public class StoneFallingDown : MonoBehaviour
{
    public bool isFallingDown;
    public float speed = 5f;

    void OnBecameVisible()
    {
        isFallingDown = true;
    }

    void Update()
    {
        if (isFallingDown)
        {
            transform.position += Vector3.down * speed * Time.deltaTime;
        }
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}

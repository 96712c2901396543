/*
 * Removes the object it is attached to when DestroyObject is called.
 */
using UnityEngine;

public class DestroyObj : MonoBehaviour {

    public void DestroyObject()
    {
        Destroy(this.gameObject);
    }
}

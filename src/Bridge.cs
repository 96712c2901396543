/*
 * When run as a coroutine, destroys the object's children one at a time in order, each with an
 * effDestroy copy at its place and timeStep seconds apart, and then the object itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bridge : MonoBehaviour
{
    public GameObject effDestroy;
    public float timeStep = 0.2f;

    public IEnumerator BrigdeDestroy()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        foreach (Transform child in children)
        {
            Instantiate(effDestroy, child.position, Quaternion.identity);
            Destroy(child.gameObject);
            yield return new WaitForSeconds(timeStep);
        }
        Destroy(gameObject);
    }
}

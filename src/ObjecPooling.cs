/*
 * Keeps pools of inactive bullet copies: Awake makes amountPooled copies of each bullet prefab,
 * and the Get methods hand out the first copy that is not active. A bullet goes back to its pool
 * by deactivating itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjecPooling : MonoBehaviour
{
    public GameObject bulletR;
    public GameObject bulletM;
    public GameObject bulletL;
    public GameObject bulletF;
    public GameObject bulletEnemy;
    public int amountPooled = 40;

    private List<GameObject> listBulletR;
    private List<GameObject> listBulletM;
    private List<GameObject> listBulletL;
    private List<GameObject> listBulletF;
    private List<GameObject> listBulletEnemy;

    void Awake()
    {
        // Every prefab field must be set before Awake runs.
        listBulletR = MakePool(bulletR);
        listBulletM = MakePool(bulletM);
        listBulletL = MakePool(bulletL);
        listBulletF = MakePool(bulletF);
        listBulletEnemy = MakePool(bulletEnemy);
    }

    private List<GameObject> MakePool(GameObject prefab)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < amountPooled; i++)
        {
            GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            obj.SetActive(false);
            list.Add(obj);
        }
        return list;
    }

    private GameObject FirstInactive(List<GameObject> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // The caller must activate the object it gets; until then the same copy comes back on
            // the next call. Null means every copy is in use.
            if (!list[i].activeSelf)
            {
                return list[i];
            }
        }
        return null;
    }

    public GameObject GetPooledBullet(int type)
    {
        List<GameObject> list;
        switch (type)
        {
            case GameContext.BULLET_M:
            // S bullets come from the M pool, and any unknown type gets an R bullet.
            case GameContext.BULLET_S:
                list = listBulletM;
                break;
            case GameContext.BULLET_L:
                list = listBulletL;
                break;
            case GameContext.BULLET_F:
                list = listBulletF;
                break;
            default:
                list = listBulletR;
                break;
        }
        return FirstInactive(list);
    }

    public GameObject GetPooledBulletEnemy()
    {
        return FirstInactive(listBulletEnemy);
    }
}

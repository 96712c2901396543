/*
 * Shares itself through Instance so other code can switch on its bullet power item.
 */
using UnityEngine;

public class GamePlayControlMap3 : MonoBehaviour
{
    public static GamePlayControlMap3 Instance;

    public GameObject itemBulletPower;

    void Awake()
    {
        Instance = this;
    }

    public void ActiveBulletPower()
    {
        itemBulletPower.SetActive(true);
    }
}

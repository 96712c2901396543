/*
 * Applies a weapon power to GameContext when an object carrying ControlPlayer touches it, then
 * removes the item.
 */
using UnityEngine;

public class ItemPowerBullet : MonoBehaviour
{
    public int typeBullet;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<ControlPlayer>() == null)
        {
            return;
        }
        // R only turns on its own flag and fire rate and leaves the other four as they are; M, L,
        // S and F exclude each other, so picking one clears the rest. Any other type changes
        // nothing, but the item is still removed.
        if (typeBullet == GameContext.BULLET_R)
        {
            GameContext.isBulletR = true;
            GameContext.fireRatePlayer = GameContext.FIRE_RATE_BULLET_R;
        }
        else if (typeBullet == GameContext.BULLET_M || typeBullet == GameContext.BULLET_L
            || typeBullet == GameContext.BULLET_S || typeBullet == GameContext.BULLET_F)
        {
            GameContext.isBulletM = typeBullet == GameContext.BULLET_M;
            GameContext.isBulletL = typeBullet == GameContext.BULLET_L;
            GameContext.isBulletS = typeBullet == GameContext.BULLET_S;
            GameContext.isBulletF = typeBullet == GameContext.BULLET_F;
        }
        Destroy(gameObject);
    }
}

/*
 * Makes the player immortal for a given time while blinking its sprite between alpha 0.3 and 1
 * every 0.1 seconds, then restores full alpha and mortality; ControlPlayer and SpriteRenderer must
 * be on the same object.
 */
using System.Collections;
using UnityEngine;

public class SetTweenAlpha : MonoBehaviour
{
    public void SetImortalPlayer(float time)
    {
        StartCoroutine(Immortal(time));
    }

    private IEnumerator Immortal(float time)
    {
        ControlPlayer player = GetComponent<ControlPlayer>();
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        player.isImmortal = true;
        float endTime = Time.time + time;
        bool faded = false;
        while (Time.time < endTime)
        {
            faded = !faded;
            SetAlpha(sr, faded ? 0.3f : 1f);
            yield return new WaitForSeconds(0.1f);
        }
        SetAlpha(sr, 1f);
        player.isImmortal = false;
    }

    private void SetAlpha(SpriteRenderer sr, float alpha)
    {
        Color c = sr.color;
        c.a = alpha;
        sr.color = c;
    }
}

/*
 * Fades a sprite to transparent each frame while needFade is set, then hides the object;
 * SetDefaulColor restores opaque white and rearms the fade.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
    private SpriteRenderer sr;
    private float fadeSpeed = 1.0f;

    public bool needFade = true;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (needFade)
        {
            StartFade();
        }
    }

    void FadeToClear()
    {
        // Lerping from the current color eases out, so alpha only approaches zero.
        sr.color = Color.Lerp(sr.color, Color.clear, fadeSpeed * Time.deltaTime);
    }

    void FadeToBlack()
    {
        sr.color = Color.Lerp(sr.color, Color.black, fadeSpeed * Time.deltaTime);
    }

    void StartFade()
    {
        FadeToClear();

        // This cutoff ends the otherwise endless approach.
        if (sr.color.a < 0.01f)
        {
            sr.color = Color.clear;
            needFade = false;
            gameObject.SetActive(false);
        }
    }

    public void SetDefaulColor()
    {
        sr.color = new Color(1f, 1f, 1f, 1f);
        needFade = true;
    }
}

/*
 * Draws a full-screen texture on each OnGUI call, moving its alpha by FadingDirection ×
 * FadingSpeed per second, clamped to 0–1. Starting at alpha 1 with direction -1 it fades in, and
 * sceneLoaded(1) fades back out.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
    public static ScreenFader instance;
    
    public  Texture2D FadingTexture;
    [Range(0, 5)]
    public float      FadingSpeed = 0.8f;
    
    private int       FadingDirection = -1;
    private float     a = 1.0f;
    private int       Depth = -1000;

    private void Awake()
    {
        instance = this;
    }

    private void OnGUI()
    {
        // OnGUI may run more than once per frame; at speed 0.8 and one call per frame, a full fade
        // takes 1.25 seconds.
        a          += FadingDirection * FadingSpeed * Time.deltaTime;
        a           = Mathf.Clamp01(a);
        GUI.color   = new Color(GUI.color.r, GUI.color.g, GUI.color.b, a);
        GUI.depth   = Depth;
        GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), FadingTexture);
    }

    public void sceneLoaded(int direction)
    {
        FadingDirection = direction;
    }
}

using UnityEngine;

/// <summary>
/// The menu's music, kept through the load of the game scene until the game's music starts.
/// </summary>
public class MainMenuMusic : MonoBehaviour
{
    private static MainMenuMusic instance;
    [SerializeField]
    private float fadeTime = 1.0f;
    private bool isFadingOut;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Fades the menu music out, then destroys it; with no menu music it does nothing.
    /// </summary>
    public static void FadeOut()
    {
        if (instance != null)
        {
            instance.isFadingOut = true;
        }
    }

    void Update()
    {
        if (!isFadingOut)
        {
            return;
        }
        var music = GetComponent<AudioSource>();
        music.volume = Mathf.Max(0, music.volume - Time.deltaTime / fadeTime);
        if (music.volume <= 0)
        {
            instance = null;
            Destroy(gameObject);
        }
    }
}

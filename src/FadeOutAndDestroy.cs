using UnityEngine;

/// <summary>
/// Fades this object's sprite to clear over fadeTime, then destroys the object.
/// </summary>
public class FadeOutAndDestroy : MonoBehaviour
{
    [SerializeField]
    private float fadeTime = 1.0f;
    private float progress;

    void Update()
    {
        progress += Time.deltaTime;
        var spriteRenderer = GetComponent<SpriteRenderer>();
        Color color = spriteRenderer.color;
        color.a = Mathf.Max(0, 1 - progress / fadeTime);
        spriteRenderer.color = color;
        if (progress >= fadeTime)
        {
            Destroy(gameObject);
        }
    }
}

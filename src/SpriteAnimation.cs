/*
 * Plays a sprite sequence at framesPerSecond, tracking progress in frames.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour 
{
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private float framesPerSecond = 8;
    [SerializeField]
    private bool isLooping = true;
    private float progress;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Shows frame 0 at once, fetching the renderer if it is not cached yet.
    /// </summary>
    public void Restart()
    {
        progress = 0;
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        
        spriteRenderer.sprite = sprites[0];
    }

	// Use this for initialization
	void Awake() 
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (sprites.Length == 0)
        {
            return;
        }
        progress += Time.deltaTime * framesPerSecond;
        // Looping wraps progress; for example, 4 sprites at progress 4.5 show frame 0. A
        // non-looping clip stops changing once past its last frame and holds that frame.
        while (isLooping && progress > sprites.Length)
        {
            progress -= sprites.Length;
        }
        int index = Mathf.FloorToInt(progress);
        if (index < sprites.Length)
        {
            spriteRenderer.sprite = sprites[index];
        }
    }
}

/*
 * Puts the default sprite on an Image at start, looking for one on the same object if none was
 * assigned, and logs a warning if there is none.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlatformImageChanger : MonoBehaviour
{
   

    public Image imageRenderer;
    public Sprite defaultSprite;
    public Sprite ps5Sprite; // Assign PS5 texture in inspector



    void Start()
    {
        if (imageRenderer == null)
        {
            imageRenderer = gameObject.GetComponent<Image>();

            if (imageRenderer == null)
            {
                Debug.LogWarning("No image renderer present, can't assign sprite");
                return;
            }
        }
        imageRenderer.sprite = defaultSprite;
    }
}

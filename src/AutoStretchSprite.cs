/*
 * Scales this sprite so it fills the main orthographic camera's view, once at start and again
 * every physics step while ExecuteOnUpdate is set. With KeepAspectRatio it scales both axes
 * equally so the view is covered, and the axis that overflows is cropped.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AutoStretchSprite : MonoBehaviour
{
    public bool KeepAspectRatio = true;
    public bool ExecuteOnUpdate = true;

    private void Start()
    {
        Resize(KeepAspectRatio);
    }
	
    private void FixedUpdate()
    {
        if (ExecuteOnUpdate)
        {
            Resize(KeepAspectRatio);
        }
    }

    private void Resize (bool keepAspect = false)
    {
        var sprite = GetComponent<SpriteRenderer>();
        transform.localScale = new Vector3(1,1,1);
        
        var width = sprite.sprite.bounds.size.x;
        var height = sprite.sprite.bounds.size.y;
        
        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // View width in world units. For orthographicSize 5 on a 1920x1080 screen, the height is
        // 10 and the width is 10/1080*1920 ≈ 17.78.
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        
        var scale = new Vector3(1f, 1f, 1f);
        
        // Keep the aspect ratio
        if (keepAspect)
        {
            // Calulate the current sprite ratio
            var ratio = new Vector2(width / height, height / width);
            
            // Check on what position we should scale and crop the image
            if (worldScreenWidth / width > worldScreenHeight / height)
            {
                // The larger factor wins so neither axis falls short. A 10x10 sprite gives 1.78
                // against 1.0, so both axes take 1.78 and the height spills past the view.
                scale.x = worldScreenWidth / width;
                scale.y = scale.x;
            }
            else
            {
                scale.y = worldScreenHeight / height;
                scale.x = scale.y;
            }
        }
        else
        {
            scale.x = worldScreenWidth / width;
            scale.y = worldScreenHeight / height;
        }
        transform.localScale = scale;
    }
}

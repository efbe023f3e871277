/*
 * Scales this object once on Awake by screen aspect ratio: 0.9 below 1.4 and in 1.55–1.7,
 * otherwise 1.
 */
using UnityEngine;

public class AutoAdjustDoubleDownScreenTDK : MonoBehaviour {

    private void Awake()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        // Example: a 1024x768 screen gives 1.333, so the scale is 0.9, while 1920x1080 gives
        // 1.778, which falls to the last branch and gets scale 1.
        if (aspectRatio < 1.4f)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        else if(aspectRatio < 1.55f)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (aspectRatio < 1.7f)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}

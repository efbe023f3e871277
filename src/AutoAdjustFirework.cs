/*
 * Places five firework transforms at fixed world positions, chosen once in Awake from the screen's
 * width-to-height ratio. Narrower screens get a lower row with the fireworks closer together.
 * Every ratio of 1.55 and above gets the same layout, because the last two branches hold equal
 * values.
 */
using UnityEngine;

public class AutoAdjustFirework : UnityEngine.MonoBehaviour
{
    public Transform firework1;

    public Transform firework2;

    public Transform firework3;

    public Transform firework4;

    public Transform firework5;

    private void Awake()
    {
        // Width is cast to float first, so the ratio is not cut down by integer division. For
        // example, 1024x768 gives 1.333 and takes the first layout, while 1920x1080 gives 1.778
        // and falls to the last branch.
        var screenFactor = (float)(Screen.width) / Screen.height;
        if (screenFactor < 1.4f)
        {
            firework1.position = new Vector3(-339, -42, 0);
            firework2.position = new Vector3(-290, -42, 0);
            firework3.position = new Vector3(-239, -42, 0);
            firework4.position = new Vector3(-182, -42, 0);
            firework5.position = new Vector3(-138, -42, 0);
        }
        else if (screenFactor < 1.55f)
        {
            firework1.position = new Vector3(-351, -36, 0);
            firework2.position = new Vector3(-297, -36, 0);
            firework3.position = new Vector3(-239, -36, 0);
            firework4.position = new Vector3(-174, -36, 0);
            firework5.position = new Vector3(-125, -36, 0);
        }
        else if (screenFactor < 1.7f)
        {
            firework1.position = new Vector3(-358, -30, 0);
            firework2.position = new Vector3(-299, -30, 0);
            firework3.position = new Vector3(-239, -30, 0);
            firework4.position = new Vector3(-172, -30, 0);
            firework5.position = new Vector3(-120, -30, 0);
        }
        else
        {
            firework1.position = new Vector3(-358, -30, 0);
            firework2.position = new Vector3(-299, -30, 0);
            firework3.position = new Vector3(-239, -30, 0);
            firework4.position = new Vector3(-172, -30, 0);
            firework5.position = new Vector3(-120, -30, 0);
        }
    }
}

using UnityEngine;

public class powerUp : MonoBehaviour
{
    /// <summary>
    /// Static, so every powerUp shares one value; the latest to start overwrites it.
    /// </summary>
    public static int randomColor;
    // Use this for initialization
    void Start()
    {
	// Integer Random.Range excludes the max, so this yields 0, 1 or 2, matching the three colours
	// below; keep them in step.
	randomColor = Random.Range (0, 3);
        Vector3[] powerUpColor = new Vector3[3]{
            new Vector3(1f, 0.964f, 0.380f), //Yellow
            new Vector3(0.956f, 0.380f, 1f), //Pink
            new Vector3(0.380f, 1f, 0.505f), //Green
        };
        Color tintColor = new Color(powerUpColor[randomColor].x, powerUpColor[randomColor].y, powerUpColor[randomColor].z);
        renderer.material.SetColor("_TintColor", tintColor);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

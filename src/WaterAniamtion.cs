/*
 * Animates water by swapping its material's main texture through thirty frames loaded from
 * Resources, at a rate tied to game time.
 */
using UnityEngine;

public class WaterAniamtion : MonoBehaviour
{
    private Material waterMat;
    private Texture2D[] waterTextures = new Texture2D[30];
    private int currentIndex;
    private float timer;
    private float fps = 20;
	void Start ()
    {
        // Reading .material gives this renderer its own material instance, so other objects that
        // share the material are not animated.
        waterMat = GetComponent<MeshRenderer>().material;
        string name = "water";
        for (int i = 0; i <waterTextures.Length; i++)
        {
            waterTextures[i] = Resources.Load<Texture2D>("water30/" + name + i);
        }
    }

    void OnEnable()
    {
        if (waterMat == null)
        {
            waterMat = GetComponent<MeshRenderer>().material;
        }
    }

	void Update ()
    {
        try
        {
            // The frame comes from total elapsed time, not from a counter. At 20 fps and Time.time
            // 2.6, 52 mod 30 gives frame 22.
            currentIndex = (int)(fps * Time.time) % waterTextures.Length;
            waterMat.mainTexture = waterTextures[currentIndex];
        }
        catch (System.Exception)
        {

            
        }
    }
}

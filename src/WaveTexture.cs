/*
 * Simulates ripples on a water surface as a two-buffer height field and writes the field's slopes
 * into a texture that the object's material reads as _WaveTex. A coroutine steps the simulation
 * about every 0.03 seconds. Drops are stamped into the current buffer when the hook's trigger
 * enters or leaves, or when AddWave is called with a position or a transform. Entering and leaving
 * also change the hook's rigidbody drag and tell FarmFishControl the pole's state.
 */
using UnityEngine;
using System.Collections;

public class WaveTexture : MonoBehaviour
{
    public static WaveTexture Instance;

    /// <summary>
    /// waveA holds the current step and waveB the previous one. Each step overwrites waveB with the
    /// next step and then swaps the two.
    /// </summary>
    float[,] waveA;
    float[,] waveB;

    public int waveWidth = 128;
    public int waveHeight = 128;

    Texture2D tex_uv;

    Transform hookCollider;

    public bool alwaysAddWave = false;
    float alwaysTimer = 0;

    float timeDelay = 0.2f;

    float rayLength = 5;

    private bool hasFishBite;

    public bool HasFishBite
    {
        get { return hasFishBite; }
        set { hasFishBite = value; }
    }


    void Awake()
    {
        Instance = this;

        hookCollider = transform.FindChild("HookCollider");
    }

    // Use this for initialization
    void Start()
    {
        waveA = new float[waveWidth, waveHeight];
        waveB = new float[waveWidth, waveHeight];

        tex_uv = new Texture2D(waveWidth, waveHeight);

        GetComponent<Renderer>().material.SetTexture("_WaveTex", tex_uv);
    }

    void OnEnable()
    {
        // The coroutine waits before its first step, so that step runs after Start has allocated
        // the buffers and the texture.
        StartCoroutine(ComputeWaveCor());
    }

    IEnumerator ComputeWaveCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.03f);

            ComputeWaveCircle();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddWave(Vector3 worldPos)
    {
        // Maps the world point into the plane's local space, where -0.5 to 0.5 covers the grid.
        // With the default width of 128, local x 0.25 gives 0.75 * 128 = column 96. Out-of-range
        // cells are dropped by PutDrop's bounds check.
        Vector3 posInPlane = transform.worldToLocalMatrix.MultiplyPoint(worldPos);

        int x = (int)((posInPlane.x + 0.5f) * waveWidth);
        int y = (int)((posInPlane.y + 0.5f) * waveHeight);

        PutDrop(x, y, 1);
    }

    public void AddWave(Transform piao)
    {
        Debug.Log("AddWave");

        // Casts downward from 2 units above the given transform. The direction's length does not
        // matter because Ray normalises it, and the hit distance is capped by rayLength.
        Ray ray = new Ray(piao.position + Vector3.up * 2, -Vector3.up * 3);

        RaycastHit rayhit;

        if (Physics.Raycast(ray, out rayhit, rayLength, 16))
        {
            //射线打在水上，产生水波
            AddWave(rayhit.point);
        }
    }

    /// <summary>
    /// 水波产生
    /// </summary>
    /// <param name="x"> 坐标 </param>
    /// <param name="y"> 坐标 </param>
    /// <param name="height"> 水波高度 </param>
    void PutDrop(int x, int y, float height)
    {
        // Stamps a cosine bump into the current buffer, overwriting rather than adding. The centre
        // gets height, distance 4 gets cos(PI/2) = 0, and distance 7 gets about -0.92 times
        // height. Offsets run from -8 to 7, and border cells are skipped so the step's neighbour
        // reads stay in range.
        int radius = 8;

        //循环半径
        for (int i = -radius; i < radius; ++i)
            for (int j = -radius; j < radius; ++j)
            {
                // 越界检查
                if (x + i > 0 && x + i < (waveWidth - 1)
                    && y + j > 0 && y + j < (waveHeight - 1))    //计算每个循环的点到震动中心的距离
                {
                    float dist = Mathf.Sqrt(i * i + j * j);

                    if (dist < radius)  //距离小于设定的半径，计算对应顶点的水波高度
                    {
                        //余弦函数计算水波幅度
                        waveA[x + i, y + j] = Mathf.Cos(dist * Mathf.PI / radius) * height;
                    }
                }
            }
    }

    IEnumerator PutDropInTime(int x, int y, float height, float time)
    {
        float timer = 0;

        while (timer < time)
        {
            PutDrop(x, y, height);

            yield return new WaitForSeconds(0.2f);

            timer += 0.2f;
        }

        yield return null;
    }

    void ComputeWave()
    {
        for (int x = 1; x < waveWidth - 1; x++)
        {
            for (int y = 1; y < waveHeight - 1; y++)
            {
                //WaveA的顶点计算四周的平均值
                waveB[x, y] = (waveA[x - 1, y] + waveA[x + 1, y] + waveA[x, y - 1] + waveA[x, y + 1] + waveA[x - 1, y - 1] + waveA[x + 1, y - 1] + waveA[x - 1, y + 1] + waveA[x + 1, y + 1]) / 4 - waveB[x, y];

                float height = waveB[x, y];

                if (height > 1)
                {
                    waveB[x, y] = 1;
                }
                if (height < -1)
                {
                    waveB[x, y] = -1;
                }

                float heightU = (waveB[x - 1, y] - waveB[x + 1, y]) / 2;
                float heightV = (waveB[x, y - 1] - waveB[x, y + 1]) / 2;

                tex_uv.SetPixel(x, y, new Color(heightU, heightV, 0));

                waveB[x, y] -= waveB[x, y] * 0.025f;
            }
        }

        tex_uv.Apply();

        float[,] temp = waveA;

        waveA = waveB;
        waveB = temp;
    }

    void ComputeWaveCircle()
    {
        for (int x = 1; x < waveWidth - 1; x++)
        {
            for (int y = 1; y < waveHeight - 1; y++)
            {
                // Only cells inside a disc around the centre are stepped. With a 128 grid the
                // centre is (64, 64) and the distance limit is 64 + 1 = 65.
                if (Vector2.Distance(new Vector2(x, y), new Vector2(waveWidth / 2, waveHeight / 2)) < waveWidth / 2 + 1)
                {
                    //WaveA的顶点计算四周的平均值
                    waveB[x, y] = (waveA[x - 1, y] + waveA[x + 1, y] + waveA[x, y - 1] + waveA[x, y + 1] + waveA[x - 1, y - 1] + waveA[x + 1, y - 1] + waveA[x - 1, y + 1] + waveA[x + 1, y + 1]) / 4 - waveB[x, y];

                    // The new height is the eight-neighbour sum divided by 4, minus the previous
                    // height here. It is clamped to [-1, 1] so it cannot grow without bound.
                    float height = waveB[x, y];

                    if (height > 1)
                    {
                        waveB[x, y] = 1;
                    }
                    if (height < -1)
                    {
                        waveB[x, y] = -1;
                    }

                    // Central differences of the new buffer give the slope along x and y, stored
                    // in the red and green channels.
                    float heightU = (waveB[x - 1, y] - waveB[x + 1, y]) / 2;
                    float heightV = (waveB[x, y - 1] - waveB[x, y + 1]) / 2;

                    tex_uv.SetPixel(x, y, new Color(heightU, heightV, 0));

                    // Each step removes 1% of the height so ripples fade out.
                    waveB[x, y] -= waveB[x, y] * 0.01f;
                }
            }
        }

        tex_uv.Apply();

        // The swap makes the new field current and keeps this step's input as the previous step
        // for the next call.
        float[,] temp = waveA;

        waveA = waveB;
        waveB = temp;
    }

    void OnTriggerEnter(Collider collider)
    {
        // Only the collider named Hook reacts. Entering sets a higher drag on its rigidbody than
        // leaving does, slowing it in the water.
        if (collider != null && collider.name == "Hook")
        {
            if (collider.name == "Hook")
            {
                collider.GetComponentInParent<Rigidbody>().drag = 2;
                collider.GetComponentInParent<Rigidbody>().angularDrag = 1;
            }

            Ray ray = new Ray(collider.transform.position, new Vector3(0, -1, 0) * rayLength);

            RaycastHit rayhit;

            if (Physics.Raycast(ray, out rayhit, rayLength, LayerMask.GetMask("Water")))
            {
                //射线打在水上，产生水波
                AddWave(rayhit.point);

                //制造影子
                Vector3 shadowPos = new Vector3(rayhit.point.x / 10, rayhit.point.z / 10, 0);

                // The shadow position uses the hit's x and z divided by 10, with z stored in y.
                FarmFishControl.Instance.CreateScare(shadowPos);
                FarmFishControl.Instance.CurPoleState = PoleState.eInWater;

                Debug.Log("Enter Water");
            }

            return;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider != null && collider.name == "Hook")
        {
            collider.GetComponentInParent<Rigidbody>().drag = 1;

            Ray ray = new Ray(collider.transform.position, new Vector3(0, -1, 0) * rayLength);

            RaycastHit rayhit;

            if (Physics.Raycast(ray, out rayhit, rayLength, LayerMask.GetMask("Water")))
            {
                //射线打在水上，产生水波
                AddWave(rayhit.point);

                //制造影子
                Vector3 shadowPos = new Vector3(rayhit.point.x / 10, rayhit.point.z / 10, 0);
                FarmFishControl.Instance.CreateScare(shadowPos);

                FarmFishControl.Instance.CurPoleState = PoleState.eOutWater;

                Debug.Log("Exit Water");
            }

            return;
        }
    }

    public void CreateFish()
    {

    }
}

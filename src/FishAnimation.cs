/*
 * Animates a fish by cycling its material's main texture through fishTexs. A coroutine does the
 * cycling and starts each time the object is enabled. SetSwingSpeed changes the wait between
 * frames.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 鱼游动动画
/// </summary>
public class FishAnimation : MonoBehaviour
{

    public Texture2D[] fishTexs;
    private int curIndex;

    private int texCount;

    private bool isSwim;
    private float deltaTime = 0.1f;

    void Start()
    {
        texCount = fishTexs.Length;
        isSwim = true;

    }

    void OnEnable()
    {
        StartSwim();
    }

    void Update()
    {

    }

    void StartSwim()
    {
        isSwim = true;
        StartCoroutine(Swim());
    }

    IEnumerator Swim()
    {
        while (isSwim)
        {
            // The wait comes before the first switch, so Start has set texCount by then. A new
            // speed applies from the next wait.
            yield return new WaitForSeconds(deltaTime);
            SwitchNextTex();
        }
    }

    private void SwitchNextTex()
    {
        // Wraps the index: with 4 textures, index 4 becomes 0.
        if (curIndex >= texCount)
        {
            curIndex = curIndex - texCount;
        }
        GetComponent<Renderer>().material.SetTexture("_MainTex", fishTexs[curIndex]);
        curIndex++;
    }

    public void SetSwingSpeed(int level)
    {
        // Level 1 shows 10 textures a second, level 2 shows 20 and level 3 shows 50; other levels
        // keep the current speed.
        switch (level)
        {
            case 1:
                deltaTime = 0.1f;
                break;
            case 2:
                deltaTime = 0.05f;
                break;
            case 3:
                deltaTime = 0.02f;
                break;
            default:
                break;
        }
    }
}

/*
 * Grows a plant through stages held as child objects named Seed, Small, Big and Bad. Start hides
 * every stage but the seed. The first left click starts the Grow coroutine that waits, swaps the active
 * child and scales the new one along its AnimationCurve, and finally shows the Bad child. Later
 * clicks do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrowAnimation : MonoBehaviour
{

    //1.到时间后，种子生长成小树苗
    private Transform seed;

    //种子到小树苗动画
    public AnimationCurve seedToSmallAnimation;

    //种子停留时间
    private float seedTime = 5.0f;

    public float animationTimeSeed = 1.0f;     //小树苗动画播放的时间

    //2.小树苗变成小树
    private Transform small;

    //小树苗长大到小树的动画
    public AnimationCurve growAnimationSmall;

    //小树苗停留时间
    private float smallTime = 5.0f;         //停留时间

    public float animationTimeSmall = 1.0f;    //小树苗动画播放时间

    //3小树变成大树
    private Transform big;

    //小树长大到大树的动画
    public AnimationCurve growAnimationBig;

    //大树停留时间

    private float bigTime = 5.0f;

    public float animationTimeBig = 1.0f;    //大树动画播放时间


    private Transform bad;

    private Coroutine grow;


    void Start ()
    {
        seed = transform.FindChild("Seed");
        small = transform.FindChild("Small");
        big = transform.FindChild("Big");
        bad = transform.FindChild("Bad");
        small.gameObject.SetActive(false);
        big.gameObject.SetActive(false);
        bad.gameObject.SetActive(false);
    }
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0) && grow == null)
        {
            grow = StartCoroutine(Grow());
        }

        if (Input.GetMouseButtonDown(1))
        {
           
        }

    }

    IEnumerator Grow()
    {
        float timer = 0;
        
        // The seed stays for seedTime seconds, a private value fixed at 5.
        yield return new WaitForSeconds(seedTime);

        //种子停止生长
        seed.gameObject.SetActive(false);
        small.gameObject.SetActive(true);
        // Starts at zero so the sapling grows from nothing.
        small.localScale = Vector3.zero;

        //播放动画
        while (timer <= animationTimeSeed)
        {
            timer += Time.deltaTime;
            // Scale is the curve value divided by the duration. With animationTimeSeed at 1 and a
            // curve that ends at 1, the sapling reaches full size.
            small.localScale = Vector3.one * seedToSmallAnimation.Evaluate(timer) / animationTimeSeed ;
            yield return null;
        }

        //小树苗停留动画
        yield return new WaitForSeconds(smallTime);

        // Reset so that the next stage reads its curve from the start.
        timer = 0;

        while (timer <= animationTimeSmall)
        {
            timer += Time.deltaTime;
            // Grows from full size by half the curve value, so a curve that ends at 1 gives a
            // scale of 1.5.
            small.localScale = Vector3.one + Vector3.one * 0.5f * growAnimationSmall.Evaluate(timer) / animationTimeSmall;
            yield return null;
        }

        small.gameObject.SetActive(false);
        big.gameObject.SetActive(true);


        timer = 0;

        while (timer <= animationTimeBig)
        {
            timer += Time.deltaTime;
            // Big starts at 0.5 and adds half the curve value, so a curve that ends at 1 gives a
            // scale of 1.
            big.localScale = new Vector3(0.5f, 0.5f, 0.5f)+ Vector3.one * 0.5f * growAnimationBig.Evaluate(timer) / animationTimeBig;
            yield return null;
        }

        //大树停留动画
        yield return new WaitForSeconds(bigTime);

        big.gameObject.SetActive(false);
        bad.gameObject.SetActive(true);

        yield return null;
    }
}

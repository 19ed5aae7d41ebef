/*
 * Drives one animal's Animator. On a random five-to-ten-second cycle of frame time it fires one of
 * three idle triggers at random, and PlayEat fires the Eat trigger on demand.
 */
using UnityEngine;

public class AnimalAction : MonoBehaviour
{
    private Animator animator;

    //对玩家操作的反映
    #region 自身相关动画状态转化
    private string[] animationParam = new string[3] { "Hunger", "Relax", "Sleep" };
    private float changeTime;
    private float changeTimer;
    private bool isChange;
    #endregion

    void Awake()
    {
        //真机中每支两个持续时间
        changeTime = Random.Range(5.0f, 10.0f);
        animator = GetComponentInChildren<Animator>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //简单状态切换
        if (changeTimer < changeTime)
        {
            changeTimer += Time.deltaTime;
        }
        // This is a separate check, so the trigger fires on the frame the timer reaches the
        // interval. Random.Range(0, 3) gives index 0, 1 or 2, and a fresh interval starts the next
        // cycle.
        if (changeTimer >= changeTime)
        {
            int rand = Random.Range(0, 3);
            string param = animationParam[rand];
            animator.SetTrigger(param);
            changeTimer = 0;
            changeTime = Random.Range(5.0f, 10.0f);
        }
    }

    public void PlayEat()
    {
        animator.SetTrigger("Eat");
    }
}

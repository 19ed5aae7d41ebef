using UnityEngine;

//牧场来访的动物(猫 鹰 鼠)  出现后沿牧场给出的路线点依次移动  猫没有路线
public class OtherAnimalEnterActive : MonoBehaviour
{
    //每段路线用时
    public float legTime = 2f;

    private Transform[] points;
    private int index;
    private float timer;

    void OnEnable()
    {
        if (transform.name == "Mouse")
            points = PastureControl.Instance.mouseTrans;
        else if (transform.name == "Eagle")
            points = PastureControl.Instance.eagleTrans;
        index = 0;
        timer = 0;
    }

    void Update()
    {
        if (points == null)
            return;
        timer += Time.deltaTime;
        Transform from = points[index];
        Transform to = points[(index + 1) % points.Length];
        transform.position = Vector3.Lerp(from.position, to.position, timer / legTime);
        if (timer >= legTime)
        {
            timer = 0;
            index = (index + 1) % points.Length;
        }
    }
}

using UnityEngine;

//云层特效  各片云在相机前横向缓慢飘动  飘出范围后从另一侧回来
public class FarmCloudEffect : MonoBehaviour
{
    public float speed = 2f;
    public float range = 30f;

    void Update()
    {
        foreach (Transform cloud in transform)
        {
            Vector3 pos = cloud.localPosition;
            pos.x += speed * Time.deltaTime;
            if (pos.x > range)
            {
                pos.x -= 2 * range;
            }
            cloud.localPosition = pos;
        }
    }
}

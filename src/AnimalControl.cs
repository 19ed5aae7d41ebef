using UnityEngine;

//牧场上的一只动物  模型随生长时间从初始大小长到最大
public class AnimalControl : MonoBehaviour
{
    public AnimalGrowInfo animalGrowInfo;
    public AnimalGrowState curState;

    //长大的是带Animator的模型  根节点的大小留给选中时的缩放
    private Transform modelTran;

    void Awake()
    {
        modelTran = GetComponentInChildren<Animator>().transform;
    }

    public void SetData(AnimalGrowInfo growInfo)
    {
        animalGrowInfo = growInfo;
        curState = AnimalGrowState.eGrowing;
        UpdateGrow();
        if (curState != AnimalGrowState.eRipe)
        {
            NewFarmSceneControl.Instance.computeControl.RegisterAnimal(this);
        }
    }

    public void UpdateGrow()
    {
        AnimalItem item = animalGrowInfo.animalItem;
        modelTran.localScale = Vector3.Lerp(item.initLocalScale, item.maxLocalScale, animalGrowInfo.growTime / item.ripeLength);
        if (animalGrowInfo.IsRipe)
        {
            curState = AnimalGrowState.eRipe;
        }
    }
}

using UnityEngine;

//一只动物的生长信息
public class AnimalGrowInfo
{
    public AnimalItem animalItem;
    //已生长秒数
    public float growTime;
    //饱食度 0-100  100为饱
    public float hungerProgress;

    //新动物
    public AnimalGrowInfo(AnimalItem animal)
    {
        animalItem = animal;
        growTime = 0;
        hungerProgress = 100;
    }

    //从存储恢复  加上存储至今经过的时间
    public AnimalGrowInfo(AnimalItem animal, string lastTime, float growSec, float hunger)
    {
        animalItem = animal;
        growTime = growSec;
        hungerProgress = hunger;
        AddTime(FarmStoreInfo.DateDiffSeconds(FarmStoreInfo.StringToDateTime(lastTime)));
    }

    public bool IsRipe
    {
        get { return growTime >= animalItem.ripeLength; }
    }

    //生长并变饿
    public void AddTime(float seconds)
    {
        growTime = Mathf.Min(growTime + seconds, animalItem.ripeLength);
        hungerProgress = Mathf.Clamp(hungerProgress - seconds * 100f / animalItem.hungryTime, 0, 100);
    }
}

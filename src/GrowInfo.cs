using System;
using UnityEngine;

//一块田中植物的生长信息
public class GrowInfo
{
    public PlantItem plantItem;
    //播种时间 yyyy.MM.dd.HH.mm.ss   "1" 表示已枯萎
    public string plantTime;
    //已生长秒数
    public float alreadyTime;
    public PlantState state;

    //新播种
    public GrowInfo(PlantItem plant)
    {
        plantItem = plant;
        plantTime = DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss");
        AddTime(0);
    }

    //从存储恢复  seconds 为播种至今的秒数
    public GrowInfo(PlantItem plant, string time, int seconds)
    {
        plantItem = plant;
        plantTime = time;
        if (time == "1")
        {
            alreadyTime = plant.ripeLength;
            state = PlantState.eBad;
            return;
        }
        AddTime(seconds);
    }

    //生长  阶段由 stageTimes 中已到达的最后一个决定
    public void AddTime(float seconds)
    {
        alreadyTime = Mathf.Min(alreadyTime + seconds, plantItem.ripeLength);
        state = PlantState.eSeed;
        for (int i = 0; i < plantItem.stageTimes.Length; i++)
        {
            if (alreadyTime >= plantItem.stageTimes[i])
            {
                state = PlantState.eSeed + i;
            }
        }
    }
}

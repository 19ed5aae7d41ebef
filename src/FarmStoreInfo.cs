/*
 * Keeps the farm's saved progress in PlayerPrefs: an activation flag, food counts keyed by
 * lower-cased item name, one plant record per land, one comma-joined record for all animals, a
 * fish record and the coin count. Composite records use underscores between fields and dots inside
 * time stamps, so each record's getter and setter must agree on that layout. DateDiffSeconds and
 * StringToDateTime turn the saved dotted time stamps back into dates and elapsed seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class FarmStoreInfo
{

    private static string activeStoreName = "IsActive";
    private static string activeValue = "Yes";
    private static string noActiveValue = "No";
    private static int maxFoodNum = 99;
    private static string groundInfoKey = "GroundInfo";
    public static string fishStoreName = "FishInfo";


    public static bool CheckIsActive()
    {
        // A missing or empty flag is first written as the inactive value, so only an exact match
        // with the active value returns true.
        string activeValueStore = PlayerPrefs.GetString(activeStoreName);
        if (string.IsNullOrEmpty(activeValueStore))
        {
            PlayerPrefs.SetString(activeStoreName, noActiveValue);
            activeValueStore = noActiveValue;
        }
        if (activeValueStore == activeValue)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// 设置激活
    /// </summary>
    public static void SetActive()
    {
        PlayerPrefs.SetString(activeStoreName, activeValue);
    }


    #region 配方相关

    /// <summary>
    /// 存储食物的各类的数量
    /// </summary>
    public static Dictionary<string, int> foodNums;

    /// <summary>
    /// 实现食物的初始化
    /// </summary>
    public static void InitStoreInfo()
    {
        foreach (KeyValuePair<string, int> data in foodNums)
        {
        }
    }

    public static int GetFoodStoreNum(FoodItem food)
    {

        // Keys are lower-cased so differently cased names share one count. A missing entry reads
        // as 0, and a stored value that is not an integer makes int.Parse throw.
        string foodName = food.itemName.ToLower();
        string num = PlayerPrefs.GetString(foodName);
        if (string.IsNullOrEmpty(num))
        {
            return 0;
        }
        return int.Parse(num);
    }

    public static int GetFoodStoreNum(string foodName)
    {

        string num = PlayerPrefs.GetString(foodName.ToLower());
        if (string.IsNullOrEmpty(num))
        {
            return 0;
        }
        return int.Parse(num);
    }

    public static void SetFoodStoreNum(FoodItem food, int num)
    {
        string foodName = food.itemName.ToLower();
        SetFoodStoreNum(foodName, num);
    }

    public static void SetFoodStoreNum(string foodName, int num)
    {
        // Counts are capped at maxFoodNum, 99.
        if (num >= maxFoodNum)
        {
            num = maxFoodNum;
        }
        PlayerPrefs.SetString(foodName.ToLower(), num.ToString());
    }

    public static void AddFoodStoreNum(FoodItem food, int num)
    {
        string foodName = food.itemName.ToLower();
        AddFoodStoreNum(foodName, num);
    }

    public static void AddFoodStoreNum(string foodName, int addNum)
    {
        // Adding clamps the sum to 99: 95 stored plus 10 is saved as 99.
        int num =GetFoodStoreNum(foodName.ToLower());
        num += addNum;
        if (num >= maxFoodNum)
        {
            num = maxFoodNum;
        }
        PlayerPrefs.SetString(foodName.ToLower(), num.ToString());
    }

    public static void MinusFoodStoreNum(FoodItem food, int minusNum)
    {
        string foodName = food.itemName;
        MinusFoodStoreNum(foodName, minusNum);
    }

    public static void MinusFoodStoreNum(string foodName, int minusNum)
    {
        int num = GetFoodStoreNum(foodName);
        num -= minusNum;
        // Subtracting floors at 0: 2 stored minus 3 is saved as 0.
        if (num <= 0)
        {
            num = 0;
        }
        PlayerPrefs.SetString(foodName.ToLower(), num.ToString());
    }

    #endregion


    #region 植物配方存储相关

    public static GrowInfo GetLandStoreInfo(FarmLand land)
    {
        // The land's object name is the key, so lands with the same name share one record.
        string key = land.name;
        string val = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(val))
        {
            return null;
        }

        // The record is plantName_time. A time of "1" marks a bad plant and skips the date
        // parsing; otherwise the time holds six dot-separated integers for year, month, day, hour,
        // minute and second.
        string[] datas = val.Split('_');
        string plantName = datas[0];
        string plantTime = datas[1];
        PlantItem plant = FarmInfo.GetPlantByName(plantName);
        if (plantTime == "1")
        {
            //是坏的
            return new GrowInfo(plant, plantTime, 0);
        }

        string[] times = plantTime.Split('.');
        DateTime plantDate = new DateTime(int.Parse(times[0]), int.Parse(times[1]), int.Parse(times[2]), int.Parse(times[3]), int.Parse(times[4]), int.Parse(times[5]));
        // Elapsed seconds since the stored date are computed at read time, so they include time
        // that passed between saving and loading.
        int second = DateDiffSeconds(plantDate);
        return new GrowInfo(plant, plantTime, second);

        
    }

    public static void SetLandStoreInfo(FarmLand land)
    {
     
        // An empty land deletes its record, which GetLandStoreInfo then reports as null.
        if (land.containedPlant == null)
        {
            //删掉
            PlayerPrefs.DeleteKey(land.name);
            return;
        }
        string time =null;

        string plantName= land.containedPlant.plantItem.itemName;
        // A bad plant is stored with the marker "1" instead of its plant time.
        if (land.containedPlant.CurState== PlantState.eBad)
        {
            //是坏的
            time = "1";
        }
        else
        {
            time = land.containedPlant.tGrowInfo.plantTime;
        }


        string result= plantName+"_"+time;
        PlayerPrefs.SetString(land.name, result);

    }
    #endregion



    #region 动物配方存储相关

    /// <summary>
    /// 将现在存储的动物们进行存储
    /// </summary>
    public static void SetAnimalInfo(GroundControl ground)
    {
        if (ground == null)
        {
            return ;
        }

        // An empty string is stored rather than deleting the key; GetAnimalInfo reads it back as
        // null, not as an empty list.
        if (ground.allAnimals.Count == 0)
        {
            //存储的动物变为空，原有数据删除
            PlayerPrefs.SetString(groundInfoKey, string.Empty);
            return;
        }

        int c = ground.allAnimals.Count;
        string[] animalName = new string[c];
        string[] hungerValue = new string[c];
        string[] growTime = new string[c];
        string[] lastTime = new string[c];

        List<string> result = new List<string>();
        string total = null;
        
        for (int i=0;i<ground.allAnimals.Count;i++)
        {
            animalName[i]= ground.allAnimals[i].animalGrowInfo.animalItem.itemName;
            // Every animal gets the same save moment as its last time, in the dotted format that
            // StringToDateTime parses.
            lastTime[i] = DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss");
            growTime[i] = ground.allAnimals[i].animalGrowInfo.growTime.ToString();
            hungerValue[i] = ground.allAnimals[i].animalGrowInfo.hungerProgress.ToString();
            string per = animalName[i] + "_" + hungerValue[i] + "_" + growTime[i] + "_" + lastTime[i];
            result.Add(per);
        }
        for (int i = 0; i < result.Count; i++)
        {
            // Entries are joined with commas and the trailing comma is cut off below. The result
            // is name_hunger_growTime_lastTime records separated by commas.
            total = total + result[i] + ",";
        }
        total = total.Substring(0, total.Length - 1);
        if (total != null)
        {
            PlayerPrefs.SetString(groundInfoKey,total);
        }

    }


    public static List<AnimalGrowInfo> GetAnimalInfo()
    {

        string groundStore = PlayerPrefs.GetString(groundInfoKey);

        if (string.IsNullOrEmpty(groundStore))
        {
            return null;
        }


        List<AnimalGrowInfo> result = new List<AnimalGrowInfo>();

        string[] animalStores = groundStore.Split(',');

        for (int i=0;i< animalStores.Length;i++)
        {
            // Fields are read back in the order SetAnimalInfo wrote them. float.Parse uses the
            // current culture, as ToString did when saving.
            string[] oneSubStore = animalStores[i].Split('_');
            string animalName = oneSubStore[0];
            float hungerProgress = float.Parse(oneSubStore[1]);
            float growSec = float.Parse(oneSubStore[2]);
            string lastTime = oneSubStore[3];
            AnimalItem item= FarmInfo.GetAnimalByName(animalName);
            AnimalGrowInfo info = new AnimalGrowInfo(item, lastTime, growSec, hungerProgress);
            result.Add(info);
        }

        return result;

        
    }


    #endregion



    /// <summary>
    /// 计算给出目标时间点到现在的秒间隔
    /// </summary>
    public static int DateDiffSeconds(DateTime dateTime)
    {
        int result;

        DateTime nowTime = System.DateTime.Now;
        TimeSpan nowTimeSpan = new TimeSpan(nowTime.Ticks);
        TimeSpan storeTimeSpan = new TimeSpan(dateTime.Ticks);
        // Duration makes the span absolute, so a date in the future also gives a positive count.
        TimeSpan reduceTimeSpan = nowTimeSpan.Subtract(storeTimeSpan).Duration();

        // Sub-second parts are dropped: 1 day, 2 hours, 3 minutes and 4.7 seconds gives 86400 +
        // 7200 + 180 + 4 = 93784.
        result =  reduceTimeSpan.Days * 24 * 60 * 60 + reduceTimeSpan.Hours * 60 * 60
                    + reduceTimeSpan.Minutes * 60 + reduceTimeSpan.Seconds;
        return result;
    }

    public static DateTime StringToDateTime(string dateStr)
    {
        string[] datas = dateStr.Split('.');
        // Anything other than six fields logs an error and falls back to the current time.
        if (datas.Length != 6)
        {
            Debug.LogError("Error!!!");
            return DateTime.Now;
        }
        DateTime dateTime=new DateTime(int.Parse(datas[0]), int.Parse(datas[1]), int.Parse(datas[2]), int.Parse(datas[3]), int.Parse(datas[4]), int.Parse(datas[5]));
        return dateTime;
    }


    public static int GetCoinNum()
    {
        int num= PlayerPrefs.GetInt("CoinNum", 0);
        // A missing or zero count is written back as 0, so the key exists afterwards.
        if (num == 0)
        {
            PlayerPrefs.SetInt("CoinNum", num);
        }
        return num;
    }

    public static void SetCoinNum(int coinNum)
    {
        PlayerPrefs.SetInt("CoinNum", coinNum);
    }



    #region 鱼塘存储信息

    public static string GetFishStoreInfo()
    {
        string fishStore = PlayerPrefs.GetString(fishStoreName);

        if (string.IsNullOrEmpty(fishStore))
        {
            // Without a saved record, a default of ten zero fields joined by underscores is
            // returned but not stored.
            fishStore = "0_0_0_0_0_0_0_0_0_0";
            return fishStore;
        }
        return fishStore;
    }

    public static void SetFishStoreInfo(string storeInfo)
    {
        PlayerPrefs.SetString(fishStoreName, storeInfo);
    }

    #endregion


    public static int coinNum = 0;

}

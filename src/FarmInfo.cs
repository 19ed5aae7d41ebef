using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public static class FarmInfo{

    private static List<PlantItem> plantInfoList = new List<PlantItem>();
    private static List<AnimalItem> animalInfoList = new List<AnimalItem>();
    private static List<FoodItem> foodInfoList = new List<FoodItem>();
    private static List<YuItem> fishInfoList = new List<YuItem>();

    public static List<PlantItem> Plants { get { return plantInfoList;}}
    public static List<AnimalItem> Animals { get { return animalInfoList; }}
    public static List<FoodItem> Foods { get { return foodInfoList; }}
    public static List<YuItem> Fishes { get { return fishInfoList; }}

    //加载所有农场物品信息
    public static void LoadFarmInfos()
    {
        plantInfoList = new List<PlantItem>();
        animalInfoList = new List<AnimalItem>();
        foodInfoList = new List<FoodItem>();
        fishInfoList = new List<YuItem>();

        XDocument xDoc = XDocument.Parse(Resources.Load<TextAsset>("AllData").text);

        //加载食品信息
        LoadFoodInfos(xDoc);

        //加载植物信息
        LoadPlantInfos(xDoc);

        //加载动物信息
        LoadAnimalInfos(xDoc);
        
        LoadFishInfos(xDoc);
    }

    public static void ReleaseInfos()
    {
        plantInfoList.Clear();
        plantInfoList = null;

        animalInfoList.Clear();
        animalInfoList = null;

        foodInfoList.Clear();
        foodInfoList = null;

        fishInfoList.Clear();
        fishInfoList = null;
    }

    private static void LoadPlantInfos(XDocument xDoc)
    {
        XElement headElement = xDoc.Element("Element");

        IEnumerable<XElement> fruitElements = headElement.Elements("PlantElement");

        foreach(XElement element in fruitElements)
        {
            int id = int.Parse(element.Attribute("id").Value);
            string itemName = element.Attribute("name").Value.ToLower();
            float timeGrowup = float.Parse(element.Attribute("timeGrowup").Value);
            string yard = element.Attribute("yield").Value;
            string[] yards = yard.Split('-');
            float[] yardValues = new float[yards.Length];

            for(int i = 0; i < yards.Length; i++)
            {
                yardValues[i] = float.Parse(yards[i]);
            }

            PlantItem plantItem = new PlantItem(id, itemName, timeGrowup, yardValues);
            FoodItem food = GetFoodByName(itemName);
            if(food == null) Debug.LogError("Error!!!");
            plantItem.relatedFood = food;

            plantInfoList.Add(plantItem);
        }
    }

    private static void LoadAnimalInfos(XDocument xDoc)
    {
        XElement headElement = xDoc.Element("Element");

        IEnumerable<XElement> animalElements = headElement.Elements("AnimalElement");

        foreach(XElement element in animalElements)
        {
            int id = int.Parse(element.Attribute("id").Value);
            string itemName = element.Attribute("name").Value.ToLower();
            string initSizeStr = element.Attribute("initScale").Value;
            string[] initSizeStrs = initSizeStr.Split('-');
            float[] initSizes = new float[initSizeStrs.Length];

            for(int i = 0; i < initSizeStrs.Length; i++)
            {
                initSizes[i] = float.Parse(initSizeStrs[i]);
            }

            Vector3 initScale = new Vector3(initSizes[0], initSizes[1], initSizes[2]);

            string maxSizeStr = element.Attribute("maxScale").Value;
            string[] maxSizeStrs = maxSizeStr.Split('-');
            float[] maxSizes = new float[maxSizeStrs.Length];

            for(int i = 0; i < maxSizeStrs.Length; i++)
            {
                maxSizes[i] = float.Parse(maxSizeStrs[i]);
            }

            Vector3 maxScale = new Vector3(maxSizes[0], maxSizes[1], maxSizes[2]);

            string food = element.Attribute("food").Value;
            int relatedFood = int.Parse(food);

            FoodItem relateItem = GetFoodByID(relatedFood);

            if(relateItem == null) Debug.LogError("Error!!!");

            string length = element.Attribute("length").Value;
            int animalLength = int.Parse(length);

            string animalName = element.Attribute("animalName").Value;

            string showPoint = element.Attribute("showPoint").Value;
            string[] showPoints = showPoint.Split('_');
            Vector3 actualShowPoint = new Vector3(float.Parse(showPoints[0]),float.Parse(showPoints[1]),float.Parse(showPoints[2]));

            string animalHungryTime = element.Attribute("hungryTime").Value;
            float animalHungryTimeValue = float.Parse(animalHungryTime);

            float  animalScale = float.Parse(element.Attribute("BigScale").Value);

            AnimalItem animalItem = new AnimalItem(id, itemName, initScale, maxScale, animalLength);
            animalItem.relateFood = relateItem;
            animalItem.animalName = animalName;
            animalItem.showPoint = actualShowPoint;
            animalItem.hungryTime = animalHungryTimeValue;
            animalItem.selectScale = animalScale;
            animalInfoList.Add(animalItem);
        }
    }

    private static void LoadFoodInfos(XDocument xDoc)
    {
        XElement headElement = xDoc.Element("Element");

        IEnumerable<XElement> foodElements = headElement.Elements("FoodElement");

        foreach(XElement element in foodElements)
        {
            int id = int.Parse(element.Attribute("id").Value);
            string itemName = element.Attribute("name").Value.ToLower();

            FoodItem foodItem = new FoodItem(id, itemName);
            foodInfoList.Add(foodItem);
        }
    }

    private static void LoadFishInfos(XDocument xDoc)
    {
        XElement headElement = xDoc.Element("Element");

        IEnumerable<XElement> fishElements = headElement.Elements("FishElement");

        foreach(XElement element in fishElements)
        {
            int id = int.Parse(element.Attribute("id").Value);
            string itemName = element.Attribute("name").Value.ToLower();
            float weight = float.Parse(element.Attribute("weightRate").Value);
            string fishName = element.Attribute("fishName").Value;
            YuItem fishItem = new YuItem(id, itemName, weight, fishName);
            fishInfoList.Add(fishItem);
        }
    }

    public static List<string> GetAllItemNames()
    {
        List<string> names = new List<string>();

        foreach(PlantItem item in plantInfoList)
        {
            names.Add(item.itemName);
        }

        foreach(AnimalItem item in animalInfoList)
        {
            names.Add(item.itemName);
        }

        foreach(FoodItem item in foodInfoList)
        {
            names.Add(item.itemName);
        }

        return names;
    }

    public static FarmBaseItem GetItemByName(string name)
    {
        if(plantInfoList != null && animalInfoList != null && foodInfoList != null)
        {
            foreach(PlantItem item in plantInfoList)
            {
                if(item.itemName == name)
                {
                    return item;
                }
            }

            foreach(AnimalItem item in animalInfoList)
            {
                if(item.itemName == name)
                {
                    return item;
                }
            }

            foreach(FoodItem item in foodInfoList)
            {
                if(item.itemName == name)
                {
                    return item;
                }
            }

            foreach(YuItem item in fishInfoList)
            {
                if(item.itemName == name)
                {
                    return item;
                }
            }
        }

        return null;
    }

    public static PlantItem GetPlantByName(string name)
    {
        foreach(PlantItem item in plantInfoList)
        {
            if(item.itemName == name)
            {
                return item;
            }
        }

        return null;
    }

    public static AnimalItem GetAnimalByName(string name)
    {
        foreach(AnimalItem item in animalInfoList)
        {
            if(item.itemName == name)
            {
                return item;
            }
        }

        return null;
    }

    public static FoodItem GetFoodByName(string name)
    {
        foreach(FoodItem item in foodInfoList)
        {
            if(item.itemName == name)
            {
                return item;
            }
        }

        return null;
    }

    public static FoodItem GetFoodByID(int id)
    {
        foreach(FoodItem item in foodInfoList)
        {
            if(item.itemID == id)
            {
                return item;
            }
        }

        return null;
    }

    public static PlantItem GetPlantByID(int id)
    {
        foreach(PlantItem item in plantInfoList)
        {
            if(item.itemID == id)
            {
                return item;
            }
        }

        return null;
    }

    public static YuItem GetFishByName(string name)
    {
        foreach(YuItem item in fishInfoList)
        {
            if(item.itemName == name)
            {
                return item;
            }
        }

        return null;
    }
}

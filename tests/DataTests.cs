// The farm's data (AllData through FarmInfo) and FarmStoreInfo's saving rules.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : TestGame
{
    public DataTests()
    {
        FarmInfo.LoadFarmInfos();
    }

    [Fact]
    public void AllDataLinksPlantsAndAnimalsToTheirFoods()
    {
        Assert.InRange(FarmInfo.Foods.Count, 1, 8);
        Assert.Equal(10, FarmInfo.Fishes.Count);
        Assert.All(FarmInfo.Plants, p => Assert.Equal(p.itemName, p.relatedFood.itemName));
        Assert.All(FarmInfo.Animals, a => Assert.Same(a.relateFood, FarmInfo.GetFoodByID(a.relateFood.itemID)));
        var wheat = FarmInfo.GetPlantByName("wheat");
        Assert.Equal(new float[] { 0, 15, 30 }, wheat.stageTimes);
        Assert.Same(wheat, FarmInfo.GetItemByName("wheat"));
        Assert.Contains("wheat", FarmInfo.GetAllItemNames());
    }

    [Fact]
    public void FoodCountsStopAt99AndAt0()
    {
        FarmStoreInfo.AddFoodStoreNum("Wheat", 98);
        FarmStoreInfo.AddFoodStoreNum("wheat", 5);
        Assert.Equal(99, FarmStoreInfo.GetFoodStoreNum("WHEAT"));
        FarmStoreInfo.SetFoodStoreNum("corn", 150);
        Assert.Equal(99, FarmStoreInfo.GetFoodStoreNum("corn"));
        FarmStoreInfo.MinusFoodStoreNum(FarmInfo.GetFoodByName("carrot"), 3);
        Assert.Equal(0, FarmStoreInfo.GetFoodStoreNum("carrot"));
    }

    [Fact]
    public void PlotSaveStringsReadBackGrownOnOrWithered()
    {
        var land = new GameObject("Land4").AddComponent<FarmLand>();
        PlayerPrefs.SetString("Land4", "wheat_" + Saved(20));
        var grown = FarmStoreInfo.GetLandStoreInfo(land);
        Assert.Equal("wheat", grown.plantItem.itemName);
        Assert.Equal(PlantState.eSmall, grown.state);
        PlayerPrefs.SetString("Land4", "wheat_1");
        Assert.Equal(PlantState.eBad, FarmStoreInfo.GetLandStoreInfo(land).state);
        PlayerPrefs.DeleteKey("Land4");
        Assert.Null(FarmStoreInfo.GetLandStoreInfo(land));
    }

    [Fact]
    public void AnimalSaveStringsReadBackWithTheTimeSince()
    {
        string saved = Saved(60);
        PlayerPrefs.SetString("GroundInfo", "cow_100_30_" + saved + ",chicken_50_0_" + saved);
        var animals = FarmStoreInfo.GetAnimalInfo();
        Assert.Equal(new[] { "cow", "chicken" }, animals.Select(a => a.animalItem.itemName));
        Assert.InRange(animals[0].growTime, 89, 92);
        Assert.InRange(animals[0].hungerProgress, 48, 52);
        Assert.InRange(animals[1].hungerProgress, 0, 0.01f);
        PlayerPrefs.SetString("GroundInfo", "");
        Assert.Null(FarmStoreInfo.GetAnimalInfo());
    }
}

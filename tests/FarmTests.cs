// The farm AR scene (jobs 5-9 and the farm's part of 13), run from the start with the game activated by test code.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmTests : TestGame
{
    void EnterFarm()
    {
        Activate();
        EnterOverview();
        Do("click FarmButton", "wait 4", "track FarmTarget found", "wait 6");
    }

    static FarmLand Land(int i) => Active("Land" + i).GetComponent<FarmLand>();

    [Fact]
    public void FoundOpensTheBoxOnceAndRaisesTheFarm()
    {
        Activate();
        EnterOverview();
        Do("click FarmButton", "wait 4", "track FarmTarget found", "wait 1");
        var farm = NewFarmSceneControl.Instance.landObj.transform.FindChild("Farm");
        Assert.NotNull(Active("Box"));
        Assert.Equal(-50, farm.localPosition.y, 1);
        Do("wait 2.5");
        Assert.Equal(1, Active("Box").transform.FindChild("BoxTop/BoxTop").localPosition.x, 2);
        Do("wait 3");
        Assert.Null(Active("Box"));
        Assert.Equal(0, farm.localPosition.y, 1);
        Do("track FarmTarget lost");
        Assert.Null(Active("Lands"));
        Do("track FarmTarget found", "wait 1");
        Assert.NotNull(Active("Lands"));
        Assert.Null(Active("Box"));
    }

    [Fact]
    public void TapSelectsAPlotAndChoosingAPlantSowsItThere()
    {
        EnterFarm();
        Do("tap Land3");
        Assert.NotNull(Active("PlantMenu"));
        Do("click PlantItems/wheat");
        Assert.Equal("wheat", Land(3).containedPlant.plantItem.itemName);
        Assert.StartsWith("wheat_", PlayerPrefs.GetString("Land3"));
        Assert.Equal("LandChoose", Land(4).GetComponent<Renderer>().sharedMaterial.name);
        Do("touch 5 5");
        Assert.Null(Active("PlantMenu"));
        Assert.Equal("LandNormal", Land(4).GetComponent<Renderer>().sharedMaterial.name);
        // nothing selected: only an error line, nothing sown
        FarmInputControl.OnPointerDownControl("corn", null);
        Assert.Contains(Logged, l => l.Contains("PlantError!!!  CurFarmLand:  CurState:ARLandState"));
        Assert.Equal(1, Enumerable.Range(0, 9).Count(i => Land(i).hasPlant));
    }

    [Fact]
    public void SowingWrapsToTheFirstFreePlotAndAFullFarmEndsTheSelection()
    {
        EnterFarm();
        Do("tap Land8", "click PlantItems/corn");
        Assert.Equal("LandChoose", Land(0).GetComponent<Renderer>().sharedMaterial.name);
        for (int i = 0; i < 8; i++) Do("click PlantItems/corn");
        Assert.All(Enumerable.Range(0, 9), i => Assert.Equal("corn", Land(i).containedPlant.plantItem.itemName));
        Assert.Null(Active("PlantMenu"));
    }

    [Fact]
    public void PlantsGrowAndThePlantInfoShowsTheTimeLeft()
    {
        EnterFarm();
        Do("tap Land3", "click PlantItems/wheat", "wait 16", "tap Land3/wheat/Collider", "wait 0.1");
        var plant = Land(3).containedPlant;
        Assert.Equal(PlantState.eSmall, plant.CurState);
        Assert.NotNull(Active("Small"));
        Assert.Matches("还有 1[34] 秒成熟", Active("LeftTimeText").GetComponent<Text>().text);
        Assert.InRange(Active("Bar").GetComponent<Image>().fillAmount, 0.5f, 0.6f);
        Do("wait 15");
        Assert.Equal(PlantState.eBig, plant.CurState);
        Assert.Equal("成熟", Active("LeftTimeText").GetComponent<Text>().text);
    }

    [Fact]
    public void SavedPlotsComeBackGrownOnAndWitheredOnesWithered()
    {
        Activate();
        PlayerPrefs.SetString("Land3", "cabbage_" + Saved(20));
        PlayerPrefs.SetString("Land5", "wheat_1");
        int harvested = 0;
        EventCenter.AddListener<PlantItem>(EGameEvent.Event_FarmGetGood, p => harvested++);
        EnterFarm();
        var cabbage = Land(3).containedPlant;
        Assert.Equal(PlantState.eSmall, cabbage.CurState);
        Assert.InRange(cabbage.tGrowInfo.alreadyTime, 30, 45);
        Assert.Equal(PlantState.eBad, Land(5).containedPlant.CurState);
        Assert.True(Land(5).containedPlant.transform.FindChild("Bad").gameObject.activeSelf);
        Assert.Equal(0, harvested);
    }

    [Fact]
    public void HarvestAddsFoodWithTheHandAndClearingUsesTheShovel()
    {
        EnterFarm();
        Do("tap Land3", "click PlantItems/wheat", "wait 31", "tap Land3/wheat/Collider", "click Gain", "wait 0.1");
        Assert.Equal(1, FarmStoreInfo.GetFoodStoreNum("wheat"));
        Assert.Equal(PlantState.eBad, Land(3).containedPlant.CurState);
        Assert.Equal("wheat_1", PlayerPrefs.GetString("Land3"));
        Assert.NotNull(Active("GainFood(Clone)"));
        Assert.NotNull(Active("HandImg(Clone)"));
        Do("click SwipeOut", "wait 0.1");
        Assert.False(Land(3).hasPlant);
        Assert.False(PlayerPrefs.HasKey("Land3"));
        Assert.NotNull(Active("ShovelImg(Clone)"));
        Assert.Null(Active("ToolMenu"));
    }

    [Fact]
    public void HarvestOnlyWhenBigAndTheStoreStopsAt99()
    {
        FarmStoreInfo.SetFoodStoreNum("wheat", 99);
        EnterFarm();
        Do("tap Land3", "click PlantItems/wheat", "wait 16", "tap Land3/wheat/Collider");
        Assert.Null(Active("Gain"));
        int logged = Logged.Count;
        FarmInputControl.OnPointerDownControl("Gain", null);
        Assert.Equal(PlantState.eSmall, Land(3).containedPlant.CurState);
        Assert.Contains(Logged.Skip(logged), l => l == "[error] Error!!!");
        Do("wait 15", "tap Land3/wheat/Collider", "click Gain");
        Assert.Equal(PlantState.eBad, Land(3).containedPlant.CurState);
        Assert.Equal(99, FarmStoreInfo.GetFoodStoreNum("wheat"));
    }

    [Fact]
    public void TheBasketShowsEachFoodsCount()
    {
        FarmStoreInfo.SetFoodStoreNum("corn", 7);
        EnterFarm();
        Do("click BasketButton");
        Assert.Equal("7", Active("FoodMenu").transform.FindChild("FoodItems/corn/Num").GetComponent<Text>().text);
        Do("click BasketButton");
        Assert.Null(Active("FoodMenu"));
    }

    // Leaving a lost farm for the pond: back in the overview the farm shows whole.
    [Fact]
    public void TheFarmLeftForThePondShowsWholeInTheOverview()
    {
        EnterFarm();
        Do("track FarmTarget lost", "click FishButton", "wait 4", "click BackButton", "wait 4");
        Assert.NotNull(Active("NormalPanel"));
        Assert.All(NewFarmSceneControl.Instance.landObj.GetComponentsInChildren<Renderer>(true), r => Assert.True(r.enabled));
    }

    [Fact]
    public void PauseStopsGrowthResumeRestartsItAndQuitSavesThePlots()
    {
        EnterFarm();
        Do("tap Land3", "click PlantItems/wheat", "pause", "wait 35");
        Assert.Equal(PlantState.eSeed, Land(3).containedPlant.CurState);
        Do("resume", "wait 35");
        Assert.Equal(PlantState.eBig, Land(3).containedPlant.CurState);
        PlayerPrefs.DeleteKey("Land3");
        Do("quit");
        Assert.StartsWith("wheat_", PlayerPrefs.GetString("Land3"));
    }
}

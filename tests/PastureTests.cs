// The pasture AR scene (jobs 10, 11 and the pasture's part of 13), run from the start with the game activated by test code.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PastureTests : TestGame
{
    void EnterPasture(params string[] animals)
    {
        Activate();
        EnterOverview();
        Do("click PastureButton", "wait 4", "track PastureTarget found", "wait 1");
        if (animals.Length > 0) Do("tap Ground");
        foreach (var a in animals) Do("click AnimalItems/" + a);
    }

    static GroundControl Ground => Active("Ground").GetComponent<GroundControl>();
    static AnimalControl Animal(string name) => Ground.allAnimals.First(a => a.name == name);
    static string Text(string name) => Active(name).GetComponent<Text>().text;

    [Fact]
    public void FoundShowsTheGiftBoxWhoseTapStartsThePasture()
    {
        EnterPasture();
        var anim = NewFarmSceneControl.Instance.pastureObj.transform.Find("Pasture").GetComponent<Animator>();
        Assert.NotNull(Active("LiHe"));
        Assert.False(anim.enabled);
        Do("tap LiHe", "wait 0.5");
        Assert.True(anim.enabled);
        Assert.False(NewFarmSceneControl.Instance.pastureControl.isFirst);
        Assert.Null(Active("LiHe"));
        Do("track PastureTarget lost");
        Assert.Null(Active("Ground"));
    }

    [Fact]
    public void AnimalsAreCreatedFromTheGroundMenuSelectedAndFreed()
    {
        EnterPasture();
        Do("tap Ground");
        Assert.NotNull(Active("AnimalMenu"));
        Do("click AnimalItems/cow", "click AnimalItems/pig");
        Assert.Equal(2, Ground.allAnimals.Count);
        Assert.Equal(2, FarmStoreInfo.GetAnimalInfo().Count);
        int played = AudioSource.played.Count;
        Do("tap cow", "wait 1.5");
        Assert.Same(Animal("cow"), Ground.selectAnimal);
        Assert.True(Vector3.Distance(Ground.transform.position, Animal("cow").transform.position) < 0.1f);
        Assert.Contains(AudioSource.played.Skip(played), p => p.clip.name == "cow");
        Assert.Equal("98/100", Text("HungryText"));
        Do("click FreeButton");
        Assert.Null(Active("AnimalInfoPanel"));
        Assert.Equal("pig", Assert.Single(FarmStoreInfo.GetAnimalInfo()).animalItem.itemName);
    }

    [Fact]
    public void CreationStopsAtFourAndOutsideThePastureOnlyLogs()
    {
        Activate();
        EnterOverview();
        EventCenter.Broadcast(EGameEvent.Event_FarmCreateAnimal, FarmInfo.GetAnimalByName("cow"));
        Assert.Contains(Logged, l => l.Contains("AnimalError!!!") && l.Contains("CurState :Normal"));
        Do("click PastureButton", "wait 4", "track PastureTarget found", "wait 1", "tap Ground");
        Do("click AnimalItems/cow", "click AnimalItems/sheep", "click AnimalItems/pig", "click AnimalItems/chicken", "click AnimalItems/cow");
        Assert.Equal(4, Ground.allAnimals.Count);
        Assert.Contains(Logged, l => l.Contains("最多只能饲养4只动物"));
    }

    [Fact]
    public void FeedingUsesOneFoodForTenHungerAndNothingWithoutFood()
    {
        PlayerPrefs.SetString("wheat", "1");
        PlayerPrefs.SetString("GroundInfo", "cow_50_0_" + Saved(0) + ",pig_50_0_" + Saved(0));
        EnterPasture();
        Do("tap cow", "wait 1");
        var cow = Animal("cow").animalGrowInfo;
        float before = cow.hungerProgress;
        Do("click FeedButton");
        Assert.Equal(before + 10, cow.hungerProgress, 1);
        Assert.Equal("0", Text("FoodNum"));
        Do("tap pig", "wait 1");
        var pig = Animal("pig").animalGrowInfo;
        before = pig.hungerProgress;
        Do("click FeedButton");
        Assert.Equal(before, pig.hungerProgress, 1);
        Assert.Equal(0, FarmStoreInfo.GetFoodStoreNum("corn"));

        // The info of an earlier visit, shown then hidden, does not hear the feeding of the next.
        PlayerPrefs.SetString("corn", "1");
        Do("tap pig", "wait 1", "click BackButton", "wait 4", "click PastureButton", "wait 4", "track PastureTarget found", "wait 1", "tap pig", "wait 1");
        int logged = Logged.Count;
        Do("click FeedButton");
        Assert.Equal("0", Text("FoodNum"));
        Assert.DoesNotContain("[error] Error!!!", Logged.Skip(logged));
    }

    [Fact]
    public void TappingTheSelectedAnimalAgainSendsItBack()
    {
        EnterPasture("sheep");
        Do("tap sheep", "wait 1.5", "tap sheep", "wait 1");
        Assert.Null(Ground.selectAnimal);
        Assert.Null(Active("AnimalInfoPanel"));
        Assert.Equal(Vector3.zero, Animal("sheep").transform.localPosition);
        Assert.Equal(Vector3.one, Animal("sheep").transform.localScale);
    }

    [Fact]
    public void SavedAnimalsComeBackGrownOnAndARipeOneStops()
    {
        PlayerPrefs.SetString("GroundInfo", "cow_90_10_" + Saved(60) + ",chicken_100_100_" + Saved(60));
        EnterPasture();
        var cow = Animal("cow");
        var chicken = Animal("chicken");
        float grown = cow.animalGrowInfo.growTime;
        Assert.InRange(grown, 70, 100);
        Assert.Equal(90 - (grown - 10) * 100 / 120, cow.animalGrowInfo.hungerProgress, 1);
        Assert.Equal(0.5f + 0.5f * grown / 240, cow.transform.Find("Model").localScale.x, 2);
        Assert.Equal(AnimalGrowState.eRipe, chicken.curState);
        Assert.InRange(chicken.animalGrowInfo.hungerProgress, 31, 34);
        Assert.Equal(Vector3.one, chicken.transform.Find("Model").localScale);
    }

    [Fact]
    public void FreeingTheLastAnimalLeavesAnEmptySave()
    {
        EnterPasture("pig");
        Do("tap pig", "wait 1", "click FreeButton");
        Assert.Empty(Ground.allAnimals);
        Assert.Null(FarmStoreInfo.GetAnimalInfo());
    }

    [Fact]
    public void PauseSavesResumeGrowsOnAndQuitSaves()
    {
        EnterPasture("cow");
        var cow = Animal("cow").animalGrowInfo;
        Do("wait 10", "pause");
        Assert.InRange(FarmStoreInfo.GetAnimalInfo()[0].growTime, 9, 12);
        Do("resume", "wait 5");
        Assert.InRange(cow.growTime, 14, 16);
        cow.hungerProgress = 42;
        Do("quit");
        Assert.Equal(42, FarmStoreInfo.GetAnimalInfo()[0].hungerProgress, 0);
    }
}

// Fishing (job 12): the pond found, the hook in the water, a bite, the catch lifted out, the collection.
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FishingTests : TestGame
{
    static readonly PoleControl pole = (PoleControl)RuntimeHelpers.GetUninitializedObject(typeof(PoleControl));
    static object Call(string method, params object[] args) =>
        typeof(PoleControl).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pole, args);

    static Color[] Collection() =>
        Enumerable.Range(1, 10).Select(i => Player.AllObjects().First(g => g.name == "Fish" + i && g.GetComponent<Image>()).GetComponent<Image>().color).ToArray();

    [Fact]
    public void HookInTheWaterCatchesAFishThatTheBucketShows()
    {
        Player.Seed(6);
        Activate();
        EnterOverview();
        Do("click FishButton", "wait 4", "track FishTarget found", "wait 1");
        Assert.NotNull(Active("FishPond"));
        Assert.NotNull(Active("Fish1"));

        Do("move Piao 0 0.6 0", "move RopeObj/Hook 0 0.2 0");
        Assert.Contains("Enter Water", Logged);
        for (int i = 0; i < 60 && PoleControl.Instance.CurState != PoleControl.PoleState.eHasFish; i++) Do("wait 1");
        Assert.Contains("AddWave", Logged);
        var animator = Player.AllObjects().First(g => g.name == "Pole").GetComponent<Animator>();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("NormalBendShake"));
        string caught = FarmStoreInfo.GetFishStoreInfo();
        int fish = caught.IndexOf('1') / 2 + 1;
        Assert.NotEqual(7, fish);
        Assert.Equal(1, caught.Count(c => c == '1'));

        Do("camera 0 42.5 -40 45 0 0", "wait 1");
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Empty"));
        Assert.Equal("Camera", Active("RealFish" + fish).transform.parent.name);
        Do("wait 3");
        Assert.Null(Active("RealFish" + fish));
        Assert.Equal(PoleControl.PoleState.eNoFish, PoleControl.Instance.CurState);

        Do("click BucketButton");
        var colours = Collection();
        for (int i = 0; i < 10; i++) Assert.Equal(i + 1 == fish ? Color.white : Color.black, colours[i]);

        Do("track FishTarget lost");
        Assert.Null(Active("FishPond"));
        Do("click BackButton", "wait 4");
        Assert.NotNull(Active("NormalPanel"));
    }

    // Near the pond's edge the hook still meets the water going in and out; a fish that bit swims on after its sleep.
    [Fact]
    public void TheHookMeetsTheWaterAtTheEdgeAndABittenFishSwimsOnAfterItsSleep()
    {
        Player.Seed(6);
        Activate();
        EnterOverview();
        Do("click FishButton", "wait 4", "track FishTarget found", "wait 1", "move RopeObj/Hook 7.9 0.2 0");
        Assert.Equal(PoleState.eInWater, FarmFishControl.Instance.CurPoleState);
        Do("move RopeObj/Hook 7.9 1 0");
        Assert.Equal(PoleState.eOutWater, FarmFishControl.Instance.CurPoleState);

        Do("move Piao 0 0.6 0", "move RopeObj/Hook 0 0.2 0");
        for (int i = 0; i < 60 && !FarmFishControl.Instance.HasBite; i++) Do("wait 1");
        var fish = FarmFishControl.Instance.allFishs.First(f => !f.gameObject.activeSelf);
        for (int i = 0; i < 110 && !fish.gameObject.activeSelf; i++) Do("wait 0.1");
        var at = fish.transform.position;
        Do("wait 0.5");
        Assert.NotEqual(at, fish.transform.position);
    }

    // The draw never gives fish 7 (it has no fish) nor 0; the others keep their odds out of 31.
    [Fact]
    public void DrawSkipsTheMissingFishAndKeepsTheOdds()
    {
        Player.Seed(1);
        var counts = new int[11];
        for (int i = 0; i < 31000; i++) counts[(int)Call("CheckNextFish")]++;
        int[] odds = { 0, 5, 5, 5, 5, 3, 3, 0, 2, 2, 1 };
        for (int f = 0; f <= 10; f++) Assert.InRange(counts[f], odds[f] * 900, odds[f] * 1100);
    }

    [Fact]
    public void CaughtFishStayCaught()
    {
        Call("AddActiveFish", 3);
        Call("AddActiveFish", 10);
        Call("AddActiveFish", 3);
        Assert.Equal("0_0_1_0_0_0_0_0_0_1", FarmStoreInfo.GetFishStoreInfo());
    }

    // FishAchieveControl reads fish i at the string's place 2(i-1).
    [Fact]
    public void CollectionShowsTheSavedString()
    {
        FarmStoreInfo.SetFishStoreInfo("1_0_0_0_0_0_0_1_0_1");
        var panel = Object.Instantiate(Resources.Load<GameObject>("UI/FishPanel"));
        var achievement = panel.transform.Find("Panel/FishAchievement").gameObject.AddComponent<FishAchieveControl>();
        achievement.ShowFish();
        Assert.Equal(new[] { 1, 8, 10 }, Enumerable.Range(1, 10).Where(i => Collection()[i - 1] == Color.white));
        Assert.Equal(7, Collection().Count(c => c == Color.black));
    }
}

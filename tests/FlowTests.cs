// Jobs 1-4: the start, the main menu to the overview, navigation between the overview and the AR scenes, share.
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class FlowTests : TestGame
{
    [Fact]
    public void StartOpensTheMainMenuBehindTheMaskWhichClears()
    {
        GameStart.Boot();
        Player.Run(1);
        Assert.NotNull(EngineDriver.Instance);
        Assert.NotNull(Active("ImgMask"));
        Player.Run(2);
        Assert.NotNull(Active("EnterFarm"));
        Assert.Null(Active("ImgMask"));
    }

    [Fact]
    public void EnterFarmRunsTheLoadingBarToTheOverview()
    {
        StartGame();
        Do("click EnterFarm", "wait 2");
        var percents = Enumerable.Range(0, 16).Select(_ =>
        {
            Player.Run(0.5f);
            return Active("LoadingPercent")?.GetComponent<UnityEngine.UI.Text>().text;
        }).Where(p => p != null).Select(p => int.Parse(p.TrimEnd('%'))).ToList();
        Assert.InRange(percents.First(), 30, 60);
        Assert.Equal(100, percents.Last());
        Assert.Equal(percents.OrderBy(p => p), percents);
        Player.Run(2);
        string screen = GameStart.Screen();
        Assert.Contains("FarmButton scale=0.50", screen);
        Assert.Contains("music: main", screen);
        Assert.DoesNotContain("LoadingPanel", screen);
        Assert.Null(Active("ImgMask"));
        var camera = Active("NormalCamera").transform.position;
        Player.Run(3);
        Assert.NotEqual(camera, Active("NormalCamera").transform.position);
        // Entered again: the path starts over, one camera path at a time.
        EventCenter.Broadcast(EGameEvent.Event_FarmEnterScene);
        Player.Run(2.5f);
        camera = Active("NormalCamera").transform.position;
        Player.Run(1);
        Assert.InRange(Vector3.Distance(camera, Active("NormalCamera").transform.position), 19.5f, 20.5f);
    }

    [Theory]
    [InlineData("FarmButton", "FarmPanel", "farm", "NewFarmScene")]
    [InlineData("PastureButton", "PasturePanel", "pasture", "NewPastureScene")]
    [InlineData("FishButton", "FishPanel", "fish", "NewFishScene")]
    public void EachARSceneAndBackToTheOverview(string button, string panel, string music, string scene)
    {
        Activate();
        EnterOverview();
        Do("click " + button, "wait 4");
        Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Active(panel));
        Assert.Null(Active("NormalPanel"));
        Assert.Contains("music: " + music, GameStart.Screen());
        Assert.True(CameraDevice.Instance.IsStarted);
        Do("click ShareButton", "wait 1");
        Assert.Contains(Logged, l => l.Contains("startActivity"));

        Do("click BackButton", "wait 4");
        Assert.Equal("NewNormalScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Active("NormalPanel"));
        Assert.Null(Active(panel));
        Assert.Contains("music: main", GameStart.Screen());
        Assert.False(CameraDevice.Instance.IsStarted);
        var camera = Active("NormalCamera").transform.position;
        Player.Run(3);
        Assert.NotEqual(camera, Active("NormalCamera").transform.position);
    }

    [Fact]
    public void ARPanelsSwitchStraightToEachOther()
    {
        Activate();
        EnterOverview();
        Do("click FarmButton", "wait 4", "click PastureButton", "wait 4");
        Assert.NotNull(Active("PasturePanel"));
        Do("click FishButton", "wait 4");
        Assert.NotNull(Active("FishPanel"));
        Do("click FarmButton", "wait 4");
        Assert.NotNull(Active("FarmPanel"));
        Assert.Contains("music: farm", GameStart.Screen());
    }

    [Fact]
    public void ShareHandsAScreenshotToTheShareSheet()
    {
        EnterOverview();
        Do("click ShareButton", "wait 1");
        Assert.Contains(Logged, l => l.Contains("createChooser"));
        Assert.Contains(Logged, l => l.Contains("startActivity"));
    }

    [Fact]
    public void LoadingTheSceneAlreadyLoadingDoesNothing()
    {
        StartGame();
        Do("click EnterFarm", "wait 0.5");
        Logged.Clear();
        SceneChangeManager.Instance.LoadScene(Scene.FarmScene, false);
        Player.Run(3);
        Assert.Equal("FarmScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, Player.AllObjects().Count(g => g.GetComponent<NewFarmSceneControl>() != null));
    }

    [Fact]
    public void ShowingTheShownPanelAgainWarnsAndReturnsNull()
    {
        EnterOverview();
        Assert.Null(UIManager.Instance.Show<NormalPanel>());
        Assert.Contains(Logged, l => l.StartsWith("[warn]") && l.Contains("NormalPanel"));
        Assert.Equal(1, Player.AllObjects().Count(g => g.GetComponent<NormalPanel>() != null));
    }

    [Fact]
    public void ASceneChangeClosesTheCurrentPanel()
    {
        StartGame();
        Assert.NotNull(Active("MainMenuPanel"));
        Do("click EnterFarm", "wait 1.2");
        Assert.Null(Active("MainMenuPanel"));
        Assert.DoesNotContain(Logged, l => l.Contains("之前场景Panel未删除"));
    }
}

// Jobs 15-18: the calls, data tools and scene helpers offered to callers, each from a short use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using Image = UnityEngine.UI.Image;

public abstract class HelperTest : TestGame
{
    // A new object with named children and components, then T (whose Awake finds them).
    protected static T Add<T>(string name, string children = "", params Type[] first) where T : Component
    {
        var g = new GameObject(name);
        foreach (var c in children.Split(' ', StringSplitOptions.RemoveEmptyEntries)) new GameObject(c).transform.SetParent(g.transform);
        foreach (var t in first) g.AddComponent(t);
        return g.AddComponent<T>();
    }
    protected static T Ui<T>(string name) where T : Component
    {
        var g = new GameObject(name);
        g.transform.SetParent(new GameObject("Canvas").AddComponent<Canvas>().transform);
        return g.AddComponent<T>();
    }
    protected static AnimationCurve Line() => new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
    protected string Log => string.Join(",", Logged);
}

public class PanelAndSceneCallsTests : HelperTest
{
    [Fact]
    public void FarmScenePanelDFillsItsMenusFromTheAtlases()
    {
        StartGame();
        UIManager.Instance.CloseCurentAll();
        FarmInfo.LoadFarmInfos();
        var panel = UIManager.Instance.Show<FarmScenePanelD>();
        var menus = new[] { panel.plantMenu, panel.animalMenu, panel.foodMenu };
        Assert.Equal(new[] { "wheat corn carrot cabbage", "cow sheep pig chicken", "wheat corn carrot cabbage" },
            menus.Select(m => string.Join(" ", m.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name))));
        Assert.DoesNotContain(menus, m => m.gameObject.activeSelf);
        Assert.Null(UIManager.Instance.Show<FarmScenePanelD>());
    }

    [Fact]
    public void LoadingBarRunsTo30ThenShowNextSceneCallsBackBehindTheMask()
    {
        StartGame();
        bool loaded = false, shown = false;
        SceneChangeManager.Instance.LoadNormalSceneByLoading(Scene.NewNormalScene, () => loaded = true);
        var bar = new List<string>();
        for (int i = 0; i < 90 && !loaded; i++, Player.Frame())
            bar.Add(Active("LoadingPercent")?.GetComponent<Text>().text + (GameObject.Find("NormalCamera") ? " loaded" : ""));
        // The new scene comes only once the bar is full.
        Assert.Equal(Enumerable.Range(1, 30).Select(p => p + "%").Append("30% loaded"), bar.Where(p => p.Length > 0).Distinct());
        SceneChangeManager.Instance.ShowNextScene(() => shown = true);
        Player.Run(0.9f);
        Assert.True(loaded && !shown && Active("ImgMask") != null);
        Player.Run(0.2f);
        Assert.True(shown);
        Player.Run(1.2f);
        Assert.Null(Active("ImgMask"));
    }
}

public class DataToolsTests : HelperTest
{
    [Fact]
    public void CurveAndTreeWritersAndTheCurveReaderUseTheirXml()
    {
        string curves = Application.dataPath + "/Common/AnimationCurveInfos.xml", trees = Application.dataPath + "/Resources/TreeInfo.xml";
        var writer = Add<AnimationCurveWriter>("Tools", "", typeof(CreateSimpleXMLTreeInfo));
        writer.curve1 = Line();
        writer.curve2 = new AnimationCurve(new Keyframe(0, 2.5f, 0, 0));
        Player.Frame();
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        foreach (int b in new[] { 0, 1, 0 }) { Player.Mouse(b); Player.Frame(); }
        AnimationCurveReader.Load("Common", "AnimationCurveInfos");
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(0.5f, AnimationCurveReader.GetCurveByName("curve1").keys[1].time);
        Player.Key(KeyCode.Q);
        Player.Frame();
        Assert.Equal("Store Success,Store Success,Update Info,Store Success,Save", Log);
        string Xml(string file) => string.Join(" ", XDocument.Load(file).Root.Elements().Select(e => e.Name + ":" + string.Join(",", (e.Element("Key") ?? e).Attributes().Select(a => a.Value))));
        Assert.Equal("curve2:0_2.5_0_0 curve1:0_0_1_1", Xml(curves));
        Assert.Equal("Tree:100,Tree0,60,0.1_0.5_1.0 Tree:101,Tree1,60,0.1_0.5_1.0", Xml(trees));

        Logged.Clear();
        AnimationCurveReader.Load("Common", "AnimationCurveInfos");
        Assert.Equal(1f, AnimationCurveReader.GetCurveByName("curve1").Evaluate(0.5f));
        Assert.Null(AnimationCurveReader.GetCurveByName("curve3"));
        AnimationCurveReader.DisplayAllCurves();
        Assert.Equal("0  0  0  2,0.5  1  2  0,1  0  0  0,0  0  1  1,1  1  1  1", Log);
    }

    [Fact]
    public void JsonPathsAndSavedStates()
    {
        Assert.Equal("a", ((ArrayList)new Hashtable { { "list", new ArrayList { "a", 2 } } }.toJson().hashtableFromJson()["list"])[0]);
        Assert.Equal(2, "[1,{}]".arrayListFromJson().Count);
        Assert.Equal("jar:file:///" + Application.dataPath + "!/assets/Android/a.png", GlobalPathManager.GetAssetPathWWW("a.png"));
        Assert.Null(FarmUtil.GetPlayerPrefByKey("IsActive"));
        PlayerPrefs.SetString("IsActive", "Yes");
        Assert.Equal("Yes", FarmUtil.GetPlayerPrefByKey("IsActive"));

        var saved = new TempData();
        saved.IsActive[1] = true;
        saved.activeList[2] = "1";
        saved.Saveinfo(true);
        var loaded = new TempData();
        loaded.LoadInfo();
        Assert.Equal("False True False False 0 0 1 0 0 0", string.Join(" ", loaded.IsActive) + " " + string.Join(" ", loaded.activeList));
    }

    [Fact]
    public void TimerDataRunsItsActionWithItsArgumentsAndItemCreatorPools()
    {
        string ran = "";
        var timer = Activator.CreateInstance(typeof(FarmUtil).Assembly.GetType("TimerData`2").MakeGenericType(typeof(string), typeof(int)));
        foreach (var (name, value) in new (string, object)[] { ("Action", (Action<string, int>)((a, b) => ran = a + b)), ("Arg1", "a"), ("Arg2", 2) })
            timer.GetType().GetProperty(name).SetValue(timer, value);
        timer.GetType().GetMethod("DoAction").Invoke(timer, null);
        Assert.Equal("a2", ran);

        var creator = new ItemCreator();
        creator.PreLoadAllPrefabs(() => ran = "loaded");
        var first = creator.SpawnByName("tree0");
        Assert.True(ran == "loaded" && first.gameObject.activeSelf && creator.SpawnByName("tree1") != null && creator.SpawnByName("bush") == null);
        creator.DeSpawn("tree0", first);
        Assert.True(!first.gameObject.activeSelf && first.parent.name == "PoolRoot");
        Assert.Same(first, creator.SpawnByName("tree0"));
    }
}

public class SceneHelpersTests : HelperTest
{
    public SceneHelpersTests()
    {
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }
    static Material Mat(Component c) => c.GetComponent<Renderer>().material;

    [Fact]
    public void MovingHelpersFollowTheirCircleForcesAndTweens()
    {
        var fly = Add<CircleFly>("Fly").transform;
        var body = Add<AddForceTest>("Body", "", typeof(Rigidbody)).transform;
        body.GetComponent<Rigidbody>().useGravity = false;
        var tween = Add<PauseDTween>("Tween").transform;
        Player.Frame();
        Player.Key(KeyCode.W);
        Player.Key(KeyCode.RightArrow);
        Player.Run(1.25f);
        float a = Time.time * Mathf.PI * 2 / 5;
        Assert.True(Vector3.Distance(new Vector3(5 * Mathf.Cos(a), 0, 5 * Mathf.Sin(a)), fly.position) < 0.2f);
        Assert.True(Vector3.Distance(Vector3.Cross(fly.position, Vector3.up).normalized, fly.forward) < 0.01f);
        Vector3 moved = body.position;
        Assert.True(Log == "WWW" && moved.x > 0 && moved == new Vector3(moved.x, moved.x, moved.x));
        Player.Run(1);
        Assert.True(tween.position.x == 3 && body.position.x > moved.x);
    }

    [Fact]
    public void PointerHelpersActOnTapsAndClicks()
    {
        Add<PhysicsAndUI>("Target", "", typeof(BoxCollider));
        var animator = Add<Animator>("Pasture");
        animator.enabled = false;
        animator.transform.SetParent(Add<AnimatorTest>("Farm").transform);
        var grow = Add<GrowAnimation>("Plant", "Seed Small Big Bad");
        grow.seedToSmallAnimation = grow.growAnimationSmall = grow.growAnimationBig = Line();
        string Stage() => string.Join(",", grow.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Player.Frame();
        Do("tap Target");
        Assert.True(Log == "Target,111111" && animator.enabled);
        Assert.Equal("Seed Small Big Bad", string.Join(" ", new[] { 1, 4.5f, 7, 6 }.Select(s => { Player.Run(s); return Stage(); })));

        Logged.Clear();
        Ui<Image>("Panel").rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        Do("tap Target");
        var back = Ui<Image>("Back");
        back.gameObject.AddComponent<FarmBackground>();
        Ui<UGUISimpleClickEventHandler>("Press").onPointerDown = (go, data) => Logged.Add("to " + go.name);
        Do("click Back", "click Press");
        Assert.True(!back.enabled && Log == "UI,111111,PointerDown:  Press,to Press", Log);

        float Fit(float height)
        {
            var fit = new GameObject("Fit").AddComponent<CanvasScaler>();
            fit.referenceResolution = new Vector2(Screen.width, Screen.height * height);
            return fit.gameObject.AddComponent<CanvasResolutionFit>().GetComponent<CanvasScaler>().matchWidthOrHeight;
        }
        Assert.True(Fit(0.9f) == 0 && Fit(1.1f) == 1);
    }

    [Fact]
    public void CollisionsTriggersAndTrackingReachTheirHandlers()
    {
        Add<OnColisionTest>("Body", "", typeof(BoxCollider), typeof(Rigidbody)).GetComponent<Rigidbody>().useGravity = false;
        Add<BoxCollider>("Wall").transform.position = new Vector3(0.5f, 0, 0);
        Add<BoxCollider>("Gate").isTrigger = true;
        Player.Frame();
        Assert.Equal("Enter,trigger", string.Join(",", Logged.OrderBy(l => l)));

        var model = Add<MeshRenderer>("Model");
        model.enabled = false;
        model.transform.SetParent(Add<WireframeTrackableEventHandler>("Wire", "", typeof(TrackableBehaviour)).transform);
        Player.Frame();
        Do("track Wire found");
        Assert.True(model.enabled);
        Do("track Wire lost");
        Assert.True(!model.enabled && Log.EndsWith("Trackable Wire found,Trackable Wire lost"));
        Assert.IsType<AndroidUnityPlayer>(Add<VuforiaBehaviour>("ARCamera").UnityPlayer);
    }

    [Fact]
    public void TextureLineAndSwapHelpersChangeWhatIsDrawn()
    {
        var water = Add<WaterAniamtion>("Water", "", typeof(MeshRenderer));
        var waves = Add<WaveTexture>("Wave", "HookCollider", typeof(MeshRenderer));
        var fish = Add<FishAnimation>("Fish", "", typeof(MeshRenderer));
        fish.fishTexs = new[] { "a", "b", "c" }.Select(n => new Texture2D(1, 1) { name = n }).ToArray();
        var rope = Add<Transform>("Rope", "Top Hook");
        rope.GetChild(1).position = new Vector3(2, 0, 0);
        rope.gameObject.AddComponent<LineRendererDraw>();
        var hand = Add<HandAnim>("Hand", "Hand1 Hand2").transform;
        var shovel = Add<ShovelAnim>("Shovel", "Shovel1 Shovel2").transform;
        Player.Frame();
        Assert.Equal("(0.0, 0.0, 0.0) (0.5, 0.0, 0.0) (1.5, 0.0, 0.0) (2.0, 0.0, 0.0)", string.Join(" ", Enumerable.Range(0, 4).Select(rope.GetComponent<LineRenderer>().GetPosition)));
        waves.AddWave(Vector3.zero);
        Player.Run(0.25f);
        Assert.True(hand.GetChild(1).gameObject.activeSelf && !shovel.GetChild(0).gameObject.activeSelf);
        var seen = string.Join(" ", Enumerable.Range(0, 12).Select(_ => { Player.Frame(); return Mat(fish).GetTexture("_MainTex").name; }).Distinct());
        Assert.True(seen.Length == 5 && "a b c a b".Contains(seen), seen);
        Assert.Equal("water" + (int)(20 * Time.time) % 30, Mat(water).mainTexture.name);
        Assert.Contains(((Texture2D)Mat(waves).GetTexture("_WaveTex")).GetPixels(), c => c.r != 0);
        Assert.True(hand == null && shovel == null);
    }

    // The float's ripple: the ray goes straight down from above it, wherever it floats.
    [Fact]
    public void WavesRippleUnderTheFloatAwayFromTheMiddle()
    {
        var waves = Add<WaveTexture>("Surface", "HookCollider", typeof(MeshRenderer), typeof(BoxCollider));
        waves.gameObject.layer = 4;
        waves.transform.rotation = Quaternion.Euler(90, 0, 0);
        waves.transform.localScale = new Vector3(16, 16, 1);
        waves.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
        var piao = new GameObject("Piao").transform;
        piao.position = new Vector3(4, 0.6f, 0);
        Player.Frame();
        waves.AddWave(piao);
        Player.Run(0.1f);
        Assert.Contains(((Texture2D)Mat(waves).GetTexture("_WaveTex")).GetPixels(), c => c.r != 0);
    }
}

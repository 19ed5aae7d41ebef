// The start: does the Unity player's part. It builds the StartUp scene, registers the builders of the
// other scenes (each with just the objects the game finds by name), runs frames kept to the clock as the
// Unity player runs them, and turns lines typed on stdin into the phone's input.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;

public static class GameStart
{
    static GameObject arCamera;

    public static void Boot()
    {
        arCamera = null;
        Player.RegisterScene("StartUp", BuildStartUp);
        Player.RegisterScene("MainMenu", () => new GameObject("MainMenuSceneControl").AddComponent<MainMenuSceneControl>());
        Player.RegisterScene("FarmScene", BuildFarmScene);
        Player.RegisterScene("NewNormalScene", () => BuildNormalCamera());
        Player.RegisterScene("NewFarmScene", () => BuildTarget<FarmTrackedControl>("FarmTarget"));
        Player.RegisterScene("NewPastureScene", () => BuildTarget<PastureTrackedControl>("PastureTarget"));
        Player.RegisterScene("NewFishScene", () => BuildTarget<FishTrackedControl>("FishTarget"));
        Player.Boot("StartUp");
    }

    static void BuildStartUp()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var startUp = new GameObject("StartUp");
        var driver = new GameObject("engineDriver");
        startUp.AddComponent<StartUp>().engineDriver = driver;
    }

    static void BuildFarmScene()
    {
        BuildNormalCamera();
        var container = new GameObject("NormalContainer");
        if (!arCamera)
        {
            // Vuforia keeps its AR camera across scene loads.
            arCamera = new GameObject("ARCamera");
            GameObject.DontDestroyOnLoad(arCamera);
            var cam = new GameObject("Camera");
            cam.tag = "MainCamera";
            cam.transform.SetParent(arCamera.transform);
            cam.AddComponent<Camera>();
            arCamera.AddComponent<VuforiaBehaviour>();
            SetPose(arCamera.transform, new Vector3(0, 40, -40), new Vector3(45, 0, 0));
        }
        // Under the container that it keeps across scenes, so that it saves on pause in the AR scenes too.
        var control = new GameObject("NewFarmSceneControl");
        control.transform.SetParent(container.transform);
        control.AddComponent<NewFarmSceneControl>();
    }

    static void BuildNormalCamera()
    {
        var cam = new GameObject("NormalCamera");
        cam.AddComponent<Camera>();
        SetPose(cam.transform, new Vector3(0, 60, -120), new Vector3(25, 0, 0));
        var path = new GameObject("CameraPath").transform;
        Vector3[] points = { new Vector3(-60, 50, -100), new Vector3(0, 70, -140), new Vector3(60, 50, -100), new Vector3(0, 60, -120) };
        var rotate = cam.AddComponent<CameraRotate>();
        rotate.speed = 20;
        rotate.path = points.Select((p, i) =>
        {
            var t = new GameObject("Point" + i).transform;
            t.SetParent(path);
            SetPose(t, p, new Vector3(25, 0, 0));
            return t;
        }).ToArray();
    }

    static void BuildTarget<T>(string name) where T : MonoBehaviour
    {
        var target = new GameObject(name);
        target.AddComponent<TrackableBehaviour>();
        target.AddComponent<T>();
    }

    static void SetPose(Transform t, Vector3 position, Vector3 euler)
    {
        t.position = position;
        t.rotation = Quaternion.Euler(euler);
    }

    // Runs one command line; returns false on quit.
    public static bool Command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        float F(int i) => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": Player.Run(F(1)); return true;
            case "click":
                var ui = Find(w[1], true);
                if (ui == null) Player.Log("no active UI object " + w[1]); else PointerInput.Click(ui);
                break;
            case "tap":
                var obj = Find(w[1], false);
                if (obj == null) { Player.Log("no active world object " + w[1]); break; }
                var col = obj.GetComponent<Collider>();
                Vector3 p = Camera.main.WorldToScreenPoint(col ? col.bounds.center : obj.transform.position);
                Player.Touch(new Vector2(p.x, p.y));
                break;
            case "touch": Player.Touch(new Vector2(F(1), F(2))); break;
            case "track":
                var tb = Find(w[1], false)?.GetComponent<TrackableBehaviour>();
                if (tb == null) Player.Log("no target " + w[1]);
                else tb.SetStatus(w[2] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "camera":
                if (arCamera) arCamera.GetComponent<VuforiaBehaviour>().SetCameraPose(new Vector3(F(1), F(2), F(3)), Quaternion.Euler(F(4), F(5), F(6)));
                break;
            case "frame": Frame(w[1]); break;
            case "move":
                var moved = Find(w[1], false);
                if (moved == null) Player.Log("no active world object " + w[1]); else moved.transform.position = new Vector3(F(2), F(3), F(4));
                break;
            case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
            case "mouse": Player.Mouse(int.Parse(w[1])); break;
            case "pause": Player.Pause(); break;
            case "resume": Player.Resume(); break;
            case "quit": Player.Quit(); return false;
            case "screen": Console.Write(Screen()); return true;
            default: Player.Log("unknown command " + w[0]); return true;
        }
        Player.Frame();
        return true;
    }

    // The active object whose path ends in name, on the UI (under a Canvas) or in the world.
    static GameObject Find(string name, bool ui)
    {
        return Player.AllObjects().Where(g => g.activeInHierarchy && (g.GetComponentInParent<Canvas>() != null) == ui)
            .Select(g => (g, path: Path(g.transform)))
            .FirstOrDefault(p => p.path == name || p.path.EndsWith("/" + name)).g;
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    // The camera's next image, from a binary PPM (P6).
    static void Frame(string file)
    {
        byte[] data = File.ReadAllBytes(file);
        int pos = 0;
        string Token()
        {
            while (char.IsWhiteSpace((char)data[pos]) || data[pos] == '#')
            {
                if (data[pos] == '#') while (data[pos] != '\n') pos++;
                pos++;
            }
            int s = pos;
            while (!char.IsWhiteSpace((char)data[pos])) pos++;
            return Encoding.ASCII.GetString(data, s, pos - s);
        }
        if (Token() != "P6") { Player.Log("not a binary PPM: " + file); return; }
        int width = int.Parse(Token()), height = int.Parse(Token());
        Token();
        pos++;
        CameraDevice.Instance.SetCameraImage(width, height, data.Skip(pos).Take(width * height * 3).ToArray());
    }

    // What a person would see: the active UI under each canvas, the music playing and GUI labels.
    public static string Screen()
    {
        var sb = new StringBuilder("---- screen ----\n");
        foreach (var canvas in Player.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<Canvas>() != null
                     && (g.transform.parent == null || g.transform.parent.GetComponentInParent<Canvas>() == null)))
            Describe(canvas.transform, 0, sb);
        foreach (var source in Player.AllObjects().SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying && a.clip != null))
            sb.Append(source.loop ? "music: " : "sound: ").Append(source.clip.name).Append('\n');
        foreach (var label in Player.GuiLabels) sb.Append("label: ").Append(label).Append('\n');
        return sb.Append("----------------\n").ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(' ', depth * 2).Append(t.name);
        var text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
        var image = t.GetComponent<UnityEngine.UI.Image>();
        if (image != null)
        {
            if (image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
            if (image.fillAmount < 1) sb.Append(" fill=").Append(image.fillAmount.ToString("0.00"));
        }
        var graphic = t.GetComponent<Graphic>();
        if (graphic != null && graphic.color != Color.white) sb.Append(" colour=").Append(graphic.color);
        var group = t.GetComponent<CanvasGroup>();
        if (group != null && group.alpha < 1) sb.Append(" alpha=").Append(group.alpha.ToString("0.00"));
        if (t.localScale != Vector3.one) sb.Append(" scale=").Append(t.localScale.x.ToString("0.00"));
        if (t.GetComponent<Button>() != null) sb.Append(" (button)");
        sb.Append('\n');
        foreach (Transform child in t) Describe(child, depth + 1, sb);
    }
}

public static class Program
{
    public static void Main()
    {
        Player.RealTime = true;
        GameStart.Boot();
        Player.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!GameStart.Command(line)) return;
        }
        Player.Quit();
    }
}

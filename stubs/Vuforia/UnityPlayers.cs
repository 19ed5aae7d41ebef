// Stand-in for Vuforia's platform players and runtime checks that VuforiaBehaviour picks from.
using UnityEngine;

namespace Vuforia
{
    public interface IUnityPlayer { }
    public class NullUnityPlayer : IUnityPlayer { }
    public class AndroidUnityPlayer : IUnityPlayer { }
    public class IOSUnityPlayer : IUnityPlayer { }
    public class PlayModeUnityPlayer : IUnityPlayer { }
    public class WSAUnityPlayer : IUnityPlayer { }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsPlayMode() => Application.isEditor;
        public static bool IsWSARuntime() => Application.platform.ToString().StartsWith("WSA");
    }
}

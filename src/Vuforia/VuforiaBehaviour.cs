/*
 * Main Vuforia component that picks a player implementation for the running platform before its
 * base class wakes, and offers a lazily found scene instance.
 */
using UnityEngine;

namespace Vuforia {
public class VuforiaBehaviour : VuforiaAbstractBehaviour {
    static VuforiaBehaviour mVuforiaBehaviour = null;

    public static VuforiaBehaviour Instance
    {
        get
        {
            if (mVuforiaBehaviour == null)
            {
                mVuforiaBehaviour = (VuforiaBehaviour) GameObject.FindObjectOfType(typeof(VuforiaBehaviour));
            }
            return mVuforiaBehaviour;
        }
    }

    protected override void Awake()
    {
        // Stays a null player when none of the platform checks below match.
        IUnityPlayer player = new NullUnityPlayer();

        if (Application.platform == RuntimePlatform.Android)
        {
            player = new AndroidUnityPlayer();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            player = new IOSUnityPlayer();
        }
        else if (VuforiaRuntimeUtilities.IsPlayMode())
        {
            player = new PlayModeUnityPlayer();
        }
        else if (VuforiaRuntimeUtilities.IsWSARuntime())
        {
            player = new WSAUnityPlayer();
        }

        // The player and the component factory starter are set up before base.Awake is called, so
        // both already exist when base initialization runs.
        SetUnityPlayerImplementation(player);
        gameObject.AddComponent<ComponentFactoryStarterBehaviour>();
        base.Awake();
    }
}
}

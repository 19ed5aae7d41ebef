/*
 * Concrete video background manager that offers a scene instance through a static, lazily found
 * accessor.
 */
using UnityEngine;

namespace Vuforia {
public class VideoBackgroundManager : VideoBackgroundManagerAbstractBehaviour
{
    static VideoBackgroundManager mInstance = null;

    public static VideoBackgroundManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The scene is searched only while nothing is cached, so a missing manager is
                // searched for again on every access.
                mInstance = (VideoBackgroundManager) GameObject.FindObjectOfType(typeof(VideoBackgroundManager));
            }
            return mInstance;
        }
    }
}
}

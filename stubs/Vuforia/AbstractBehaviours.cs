// Stand-in for the Vuforia bases that the game's concrete components derive from and add nothing to.
using UnityEngine;

namespace Vuforia
{
    public abstract class WebCamAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
    public abstract class VideoBackgroundManagerAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public class ComponentFactoryStarterBehaviour : MonoBehaviour { }
}

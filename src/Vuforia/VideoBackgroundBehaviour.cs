/*
 * Concrete Vuforia video background component that requires a Camera on its object and adds
 * nothing to its base.
 */
using UnityEngine;

namespace Vuforia {
[RequireComponent(typeof(Camera))]
public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
{

}
}

/*
 * Concrete virtual button component; all of its logic comes from its abstract base.
 */
using UnityEngine;

namespace Vuforia {
public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
{

}
}

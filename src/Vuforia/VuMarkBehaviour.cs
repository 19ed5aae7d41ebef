/*
 * Concrete VuMark component; all of its logic comes from its abstract base.
 */
using UnityEngine;

namespace Vuforia {
public class VuMarkBehaviour : VuMarkAbstractBehaviour
{

}
}

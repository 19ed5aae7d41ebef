// Stand-in for the ClickOrTapToExplode sample script the pasture adds to its gift box; the pasture handles the tap itself.
using UnityEngine;

public class ClickOrTapToExplode : MonoBehaviour { }

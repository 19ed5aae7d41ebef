// Stand-in for Vuforia's WireframeBehaviour, which the wireframe handler only switches on and off.
using UnityEngine;

public class WireframeBehaviour : MonoBehaviour { }

/*
 * Draws a rope through this object's child transforms as a smoothed LineRenderer. InitLine runs
 * once: it creates the renderer, gathers the children in hierarchy order, and sizes the arrays.
 * Update then re-reads the child positions and re-applies the same subdivision every frame. Each
 * pass keeps both ends and replaces the interior with midpoints, adding one vertex per pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineRendererDraw : MonoBehaviour {
    public static LineRendererDraw Instance;
    public Material ropeMaterial;

    private LineRenderer line;
    private List<Transform> ropePoints;
    private Vector3[] ropePos;
    private Vector3[] finalRopePos;
    private int pointCount;

    private int iterateCount;

    private bool isInit = false;

    void Awake(){
        Instance = this;
    }

	// Use this for initialization
	void Start () {
       // InitLine ignores repeated calls, so whichever caller runs first (this Start or
       // PoleControl.Awake) fixes the iteration count.
       InitLine(2);
    }
	
	// Update is called once per frame
	void Update () {
        if (isInit){
            for (int i = 0; i < pointCount; i++){
                // Only the first pointCount slots come from transforms; the remaining slots are
                // filled by the passes below.
                ropePos[i] = ropePoints[i].position;
            }

            // Worked case with children A, B and two passes. Pass one gives A, (A+B)/2, B. Pass
            // two gives A, midpoint of A and M, midpoint of M and B, B. The line therefore ends
            // with pointCount + iterateCount = 4 vertices.
            for (int i = 0; i < iterateCount; i++){
                finalRopePos[0] = ropePos[0];
                for (int j = 0; j < pointCount - 1 + i; j++){
                    finalRopePos[j + 1] = (ropePos[j] + ropePos[j + 1])/2;
                }
                // Pass i works on pointCount + i points, so its last point sits at index
                // pointCount + i − 1 and lands one slot further out.
                finalRopePos[pointCount + i] = ropePos[pointCount + i - 1];

                // Copying back lets the next pass subdivide this pass's output.
                for (int j = 0; j < pointCount + i + 1; j++){
                    ropePos[j] = finalRopePos[j];
                }
            }

            line.SetPositions(finalRopePos);
        }
    }

    public void InitLine(int iterationCount){
        if (isInit){
            return;
        }

        iterateCount = iterationCount;

        line = gameObject.AddComponent<LineRenderer>();

        ropePoints = new List<Transform>();

        foreach(Transform child in transform){
            ropePoints.Add(child);
        }

        pointCount = ropePoints.Count;
        // The arrays are sized for the final vertex count, since each pass adds exactly one point.
        ropePos = new Vector3[pointCount + iterationCount];

        for (int i = 0; i < pointCount; i++){
            ropePos[i] = ropePoints[i].position;
        }

        finalRopePos = new Vector3[pointCount + iterationCount];

        for (int i = 0; i < iterationCount; i++){
            finalRopePos[0] = ropePos[0];
            for (int j = 0; j < pointCount - 1 + i; j++){
                finalRopePos[j + 1] = (ropePos[j] + ropePos[j + 1]) / 2;
            }
            finalRopePos[pointCount + i] = ropePos[pointCount + i - 1];

            for (int j = 0; j < pointCount + i + 1; j++){
                ropePos[j] = finalRopePos[j];
            }
        }

        line.SetVertexCount(pointCount + iterationCount);
        line.SetPositions(finalRopePos);
        line.SetColors(Color.red, Color.red);
        line.SetWidth(0.05f, 0.05f);
        line.material = ropeMaterial;

        isInit = true;
    }

    /// <summary>
    /// HideAll and ShowAll toggle every renderer under this object, including inactive children;
    /// the rope line itself is a renderer on this object.
    /// </summary>
    public void HideAll(){
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);

        foreach (Renderer renderer in renderers){
            renderer.enabled = false;
        }
    }

    public void ShowAll(){
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);

        foreach (Renderer renderer in renderers){
            renderer.enabled = true;
        }
    }
}

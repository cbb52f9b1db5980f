/*
 * Holds spawn positions for survival mode. SetPoint builds a 24-point grid and shuffles it so the
 * first active entries are distinct random picks for the opening clocks. GetRandomPoint swaps a
 * clock's slot with a point from the unused tail.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawmPoint : MonoBehaviour
{
    public const int Counts = 24;

    [Range(0, 10)]
    public float deltaPoint = 5f;
    public List<Vector3> Points;
    public int active = 9;
    public float deltaCenter = 0.1f;

    [ContextMenu("Set List Point")]
    public void SetPoint()
    {
        float step = Camera.main.orthographicSize/deltaPoint;
        Points = new List<Vector3>();
        for(int i=0;i<6;i++)
        {
            for (int j=0;j<4;j++)
            {
                // Builds a 6 by 4 grid centered on the origin. Size 5 and deltaPoint 5 give step
                // 1, x from -2.5 to 2.5 and y from -1.5 to 1.5.
                var pos = new Vector3((i -2.5f)*step, (j - 1.5f)*step, 0);
                Points.Add(pos);
            }
        }
        RandomBeginPoint();
    }

    // Random vi tri de spawn
    public void RandomBeginPoint()
    {
        for (int i = 0; i<active; i++)
        {
            // Partial Fisher-Yates shuffle: each slot below active takes a random point from the
            // remaining ones.
            int rd = Random.Range(i, Points.Count);
            Vector3 pos = Points[rd];
            Points[rd] = Points[i];
            Points[i] = pos;
        }
    }
    
    // Ramdonj in suivival
    public Vector3 GetRandomPoint (int index)
    {
        // Draws only from the unused tail, and the freed point goes back into that tail.
        int rd = Random.Range(active, Points.Count);
        Vector3 pos = Points[rd];
        Points[rd] = Points[index];
        Points[index] = pos;
        return pos;
    }
    // Use this for initialization
    void Start()
    {

    }
}

using UnityEngine;

// One wall of the room outline seen from above: z = slope * x + b when Has_Slope (else x = b), with its normal and two points on it.
public class Wall_Line
{
    public bool Has_Slope;
    public float slope, b;
    public Vector3 Normal, anyPointer, anotherPointer;
}

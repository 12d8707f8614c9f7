/*
 * Area helpers: circle area from a radius, rectangle area from width and height.
 */
using UnityEngine;

public class SimpleMathUtils 
{

    public static float SquareCircle(float R) {
        return Mathf.PI * Mathf.Pow(R, 2);
    }

    public static float SquareRect(float w, float h)
    {
        return w * h;
    }
}

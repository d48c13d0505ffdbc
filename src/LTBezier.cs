/*
 * Cubic Bezier curve sampled by arc length. The constructor stores polynomial coefficients and a
 * table of cumulative chord lengths taken at 1/precision even steps. point maps a fraction of the
 * total length to the curve parameter before evaluating, so equal steps in its input move roughly
 * equal distances.
 */
using UnityEngine;

public class LTBezier
{
    public float length;
    private Vector3 a;
    private Vector3 aa;
    private Vector3 bb;
    private Vector3 cc;
    private float len;
    private float[] arcLengths;

    public LTBezier(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision)
    {
        this.a = a;
        // These are the coefficients of the expanded form aa·t³ + bb·t² + cc·t + a, which
        // bezierPoint evaluates in Horner form.
        aa = -a + 3f * (b - c) + d;
        bb = 3f * (a + c) - 6f * b;
        cc = 3f * (b - a);
        len = 1f / precision;
        arcLengths = new float[(int)len + 1];
        arcLengths[0] = 0f;
        Vector3 previous = a;
        Vector3 current;
        float total = 0f;
        for (int i = 1; i <= len; i++)
        {
            current = bezierPoint(i * precision);
            total += (previous - current).magnitude;
            arcLengths[i] = total;
            previous = current;
        }
        length = total;
    }

    private float map(float u)
    {
        float targetLength = u * arcLengths[(int)len];
        int low = 0;
        int high = (int)len;
        int index = 0;
        while (low < high)
        {
            index = low + (high - low) / 2;
            if (arcLengths[index] < targetLength)
            {
                low = index + 1;
            }
            else
            {
                high = index;
            }
        }
        if (arcLengths[index] > targetLength)
        {
            index--;
        }
        if (index < 0)
        {
            index = 0;
        }
        // Example with len 4 and arcLengths [0,1,3,6,10]: u 0.5 targets 5. The search ends at
        // index 3, which overshoots and drops back to 2, giving (2 + 2/3) / 4 ≈ 0.667.
        return (index + (targetLength - arcLengths[index]) / (arcLengths[index + 1] - arcLengths[index])) / len;
    }

    private Vector3 bezierPoint(float t)
    {
        return ((aa * t + bb) * t + cc) * t + a;
    }

    public Vector3 point(float t)
    {
        return bezierPoint(map(t));
    }
}

/*
 * Holds tuning values for touch feedback and two per-frame effects that change a scale or a
 * rotation from normalized time t. Each effect returns false once t reaches 1, so the caller knows
 * when to stop.
 */
using UnityEngine;

[System.Serializable]
public class TouchEffectParameters
{
    public float duration = 0.30f;
    public int cycles = 1;
    public float powerDecay = 1;
    public float amplitude = 0.05f;
    public Vector3 extraScale = Vector3.one;
    public float speed = 1;
    public Vector3 selectedScale = new Vector3(1.01f, 1.01f, 1.0f);

    public bool WobbleReaction(float t, ref Vector3 scale)
    {
        if (t < 1)
        {
            // The angle runs from π/2 at t=0 to (cycles+1)π at t=1. At t=0 with amplitude 0.05, x
            // is multiplied by 1.05 and y by 0.95.
            float angle = (0.5f + t * (cycles + 0.5f)) * Mathf.PI;
            float power = Mathf.Pow(t, powerDecay);
            float osc = amplitude * (1 - power) * Mathf.Sin(angle);
            scale.x *= 1 + osc;
            scale.y *= (1 - osc);
            return true;
        }
        return false;
    }

    public bool SwirlReaction(float t, ref Vector3 eulerAngles)
    {
        if (t < 1)
        {
            float power = Mathf.Pow(t, powerDecay);
            // The step added per call shrinks toward zero as t approaches 1.
            float v = speed * (1 - power) * Time.smoothDeltaTime;
            Vector3 ep = eulerAngles;
            ep.z += v;
            eulerAngles = ep;
            return true;
        }
        return false;
    }
}

/*
 * Shifts a point by noise read from the shared noiseSource texture, which must be assigned before
 * use. Red drives x and green drives y, each mapped from 0..1 to -1..1. A red value of 0.75 moves
 * x by +40, since the x strength is 80.
 */
using UnityEngine;

public class PerturbUtils
{
    public static Texture2D noiseSource;
    public const float cellPerturbStrengthX = 80f;
    public const float cellPerturbStrengthY = 120f;
    public const float noiseScale = 0.003f;

    public static Vector4 SampleNoise(Vector3 position)
    {
        Color nColor = noiseSource.GetPixelBilinear(position.x * noiseScale, position.y * noiseScale);
        
        return nColor;
    }

    public static Vector3 Perturb(Vector3 position, Vector3 offset)
    {
        Vector4 sample = SampleNoise(position + offset);
        position.x += (sample.x * 2f - 1f) * cellPerturbStrengthX;
        position.y += (sample.y * 2f - 1f) * cellPerturbStrengthY;
        return position;
    }
}

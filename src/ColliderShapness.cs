/*
 * Holds a sharpness value; setSharpness returns the component so calls can be chained.
 */
using UnityEngine;

public class ColliderShapness : MonoBehaviour
{
    public float sharpness = 1f;

    public ColliderShapness setSharpness(float sharpness) {
        this.sharpness = sharpness;
        return this;
    }
}

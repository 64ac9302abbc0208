/*
 * Gives its GameObject one random rotation at start, drawing each axis in degrees between minus
 * and plus its maximum; by default only Y varies, across ±360.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_randomRotation : MonoBehaviour
{
    public float rotationMaxX, rotationMaxY, rotationMaxZ;

    public SM_randomRotation() => rotationMaxY = 360;
    public virtual void Start()
    {
        float x = Random.Range(-rotationMaxX, rotationMaxX);
        float y = Random.Range(-rotationMaxY, rotationMaxY);
        float z = Random.Range(-rotationMaxZ, rotationMaxZ);
        this.transform.Rotate(x, y, z);
    }

    public virtual void Main()
    {
    }
}

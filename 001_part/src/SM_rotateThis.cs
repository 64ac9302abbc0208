/*
 * Spins its GameObject every frame at constant rates in degrees per second, around its own axes
 * when local is true and around world axes otherwise; by default it turns 90 degrees per second
 * around X.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_rotateThis : MonoBehaviour
{
    public float rotationSpeedX, rotationSpeedY, rotationSpeedZ;
    public bool local;
    public Vector3 rotationVector;

    public SM_rotateThis()
    {
        rotationSpeedX = 90;
        local = true;
        rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
    }

    public virtual void Update()
    {
        // Multiplying by Time.deltaTime keeps the turn rate independent of frame rate.
        if (local)
            this.transform.Rotate(
                new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
        if (!local)
            this.transform.Rotate(
                new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime,
                Space.World);
    }

    public virtual void Main()
    {
    }
}

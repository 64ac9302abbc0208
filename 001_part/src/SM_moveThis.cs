/*
 * Moves its GameObject every frame at a constant velocity in units per second, along its own axes
 * when local is true and along world axes otherwise.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_moveThis : MonoBehaviour
{
    public float translationSpeedX, translationSpeedY, translationSpeedZ;
    public bool local;

    public SM_moveThis()
    {
        translationSpeedY = 1;
        local = true;
    }

    public virtual void Update()
    {
        // Scaling by Time.deltaTime keeps the speed frame-rate independent; the defaults raise the
        // object one unit per second.
        if (local)
            this.transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) *
                                     Time.deltaTime);
        if (!local)
            this.transform.Translate(
                new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime,
                Space.World);
    }

    public virtual void Main()
    {
    }
}

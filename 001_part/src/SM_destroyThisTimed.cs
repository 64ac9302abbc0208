/*
 * Destroys the GameObject it is attached to a set number of seconds after it starts, five by
 * default.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_destroyThisTimed : MonoBehaviour
{
    public float destroyTime;

    public SM_destroyThisTimed() => destroyTime = 5;
    public virtual void Start() => Destroy(this.gameObject, destroyTime);
    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}

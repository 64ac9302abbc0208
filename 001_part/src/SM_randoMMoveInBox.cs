/*
 * Bounces its GameObject around a box centred on its parent's origin. Start puts it at the centre
 * and randomly adjusts each axis speed. Update then moves it and turns any axis speed back inward
 * once the local position passes that axis's half-extent.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_randoMMoveInBox : MonoBehaviour
{
    public float xspeed, yspeed, zspeed;
    public float xDim, yDim, zDim;
    public float speedDeviation;

    public SM_randoMMoveInBox()
    {
        xspeed = 1;
        yspeed = 1.5f;
        zspeed = 2;
        xDim = 0.3f;
        yDim = 0.3f;
        zDim = 0.3f;
    }

    public virtual void Start()
    {
        this.transform.localPosition = new Vector3(0, 0, 0);

        // take the initial values and deviate them
        xspeed += Random.Range(-1f, 1f) * speedDeviation;
        // With speedDeviation 0.5, the default yspeed of 1.5 ends up somewhere between 1 and 2.
        yspeed += Random.Range(-1f, 1f) * speedDeviation;
        zspeed += Random.Range(-1f, 1f) * speedDeviation;
    }

    public virtual void Update()
    {
        // move it in the world
        this.transform.Translate(new Vector3(xspeed, yspeed, zspeed) * Time.deltaTime);

        // box walls
        if (this.transform.localPosition.x > xDim)
            xspeed = -Mathf.Abs(xspeed);

        // Each wall sets the speed's sign with Mathf.Abs instead of negating it, so an object
        // still outside on the next frame keeps heading inward instead of jittering; at x = 0.32
        // with xDim 0.3, an xspeed of 1 becomes -1 and stays -1.
        if (this.transform.localPosition.x < -xDim)
            xspeed = Mathf.Abs(xspeed);

        if (this.transform.localPosition.y > yDim)
            yspeed = -Mathf.Abs(yspeed);

        if (this.transform.localPosition.y < -yDim)
            yspeed = Mathf.Abs(yspeed);

        if (this.transform.localPosition.z > zDim)
            zspeed = -Mathf.Abs(zspeed);

        if (this.transform.localPosition.z < -zDim)
            zspeed = Mathf.Abs(zspeed);
    }
    public virtual void Main()
    {
    }
}

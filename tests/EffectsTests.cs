/*
 * Checks the timed, moving, rotating and fading effect components by running a fresh scene for set
 * spans of time and reading back transforms, speeds or material colour. scene.Run advances
 * simulated seconds and scene.Frame advances a single frame. The assertion tolerances allow for
 * that frame step, which the box test takes as 1/60 s.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Session
{
    [Fact]
    public void TimedObjectsGoFiveSecondsAfterStartAndNotBefore()
    {
        Add<SM_destroyThisTimed>();
        Add<destroyThisTimed>();
        scene.Load();
        // Both objects must still exist at exactly five seconds and both be gone 0.05 s later,
        // pinning the lifetime between the two.
        scene.Run(5);
        Assert.NotNull(Object.FindObjectOfType<SM_destroyThisTimed>());
        Assert.NotNull(Object.FindObjectOfType<destroyThisTimed>());
        scene.Run(0.05f);
        Assert.Null(Object.FindObjectOfType<SM_destroyThisTimed>());
        Assert.Null(Object.FindObjectOfType<destroyThisTimed>());
    }

    [Fact]
    public void MoverMovesOneUnitASecondAlongY()
    {
        SM_moveThis mover = Add<SM_moveThis>();
        scene.Load();
        scene.Run(1);
        Assert.Equal(1, mover.transform.localPosition.y, 0.02f);
        Assert.Equal(0, mover.transform.localPosition.x, 0.001f);
    }

    [Fact]
    public void MoverOnATurnedObjectGoesAlongItsOwnAxesWhenLocalElseTheWorlds()
    {
        SM_moveThis local = Add<SM_moveThis>(), world = Add<SM_moveThis>();
        world.local = false;
        // A 90° turn about z sends local +y to world −x. The local mover therefore ends near x =
        // −1, while the world mover still climbs to y = 1.
        local.transform.Rotate(0, 0, 90);
        world.transform.Rotate(0, 0, 90);
        scene.Load();
        scene.Run(1);
        Assert.Equal(-1, local.transform.localPosition.x, 0.02f);
        Assert.Equal(0, local.transform.localPosition.y, 0.02f);
        Assert.Equal(0, world.transform.localPosition.x, 0.02f);
        Assert.Equal(1, world.transform.localPosition.y, 0.02f);
    }

    [Fact]
    public void BoxMoverStartsAtItsParentsOriginDeviatesItsSpeedsAndStaysInTheBox()
    {
        SM_randoMMoveInBox mover = Add<SM_randoMMoveInBox>();
        mover.transform.parent = new GameObject("box").transform;
        // The object starts far outside at (5, 5, 5) under a new parent. The loop below expects it
        // back near the parent's origin.
        mover.transform.localPosition = new Vector3(5, 5, 5);
        mover.speedDeviation = 0.5f;
        scene.Load();
        scene.Frame();
        // With a deviation of 0.5 the test expects x speed within 1 ± 0.5 and z speed within 2 ±
        // 0.5.
        Assert.InRange(mover.xspeed, 0.5f, 1.5f);
        Assert.InRange(mover.zspeed, 1.5f, 2.5f);
        for (int i = 0; i < 600; i++)
        {
            scene.Frame();
            Vector3 p = mover.transform.localPosition;
            foreach (float c in new[] { p.x, p.y, p.z })
                Assert.InRange(c, -0.3f - 2.5f / 60, 0.3f + 2.5f / 60);
        }
    }

    [Fact]
    public void BoxWallsSendTheSpeedBackInwardEvenWhenItAlreadyIs()
    {
        SM_randoMMoveInBox mover = Add<SM_randoMMoveInBox>();
        scene.Load();
        scene.Frame();
        // The object is outside on every axis (0.5 against the 0.3 wall), and its z speed already
        // points inward. After one frame x is −1, y is 1.5 and z stays −2. Each wall therefore
        // sets its speed to point inward rather than flipping the sign.
        mover.transform.localPosition = new Vector3(0.5f, -0.5f, 0.5f);
        mover.zspeed = -2;
        scene.Frame();
        Assert.Equal(-1, mover.xspeed);
        Assert.Equal(1.5f, mover.yspeed);
        Assert.Equal(-2, mover.zspeed);
    }

    [Fact]
    public void RandomRotationTurnsWithinItsMaximumOnEachAxis()
    {
        SM_randomRotation turned = Add<SM_randomRotation>();
        turned.rotationMaxX = 10;
        turned.rotationMaxY = 0;
        scene.Load();
        scene.Frame();
        Quaternion q = turned.transform.rotation;
        // For a turn about x alone, q.x is sin(θ/2), so 2·asin(|q.x|) gives the angle in degrees
        // to check against the 10° maximum. The y and z parts must be exactly zero.
        Assert.InRange(2 * System.MathF.Asin(System.MathF.Abs(q.x)) * 180 / System.MathF.PI, 0, 10);
        Assert.Equal(0, q.y);
        Assert.Equal(0, q.z);
    }

    [Fact]
    public void RotatorTurnsNinetyDegreesASecondAroundX()
    {
        SM_rotateThis spinner = Add<SM_rotateThis>();
        scene.Load();
        scene.Run(1);
        // Turning up (0, 1, 0) by 90° about x gives (0, 0, 1), so after one second its z is near
        // 1.
        Vector3 up = spinner.transform.rotation * new Vector3(0, 1, 0);
        Assert.Equal(1, up.z, 0.02f);
    }

    [Fact]
    public void RotatorOnATurnedObjectTurnsAroundItsOwnAxesWhenLocalElseTheWorlds()
    {
        SM_rotateThis local = Add<SM_rotateThis>(), world = Add<SM_rotateThis>();
        world.local = false;
        // A 90° turn about y points forward along world +x. A turn about world x leaves that
        // forward in place. A turn about the object's own x, now world −z, swings it to −y.
        local.transform.Rotate(0, 90, 0);
        world.transform.Rotate(0, 90, 0);
        scene.Load();
        scene.Run(1);
        Vector3 localForward = local.transform.rotation * new Vector3(0, 0, 1);
        Vector3 worldForward = world.transform.rotation * new Vector3(0, 0, 1);
        Assert.Equal(-1, localForward.y, 0.02f);
        Assert.Equal(1, worldForward.x, 0.02f);
    }

    float Alpha(SM_trailFade trail) => trail.thisTrail.material.GetColor("_TintColor").a;

    SM_trailFade Trail(float fadeInTime)
    {
        SM_trailFade trail = Add<SM_trailFade>();
        // The renderer is assigned before loading, so the fade component has its material at
        // start-up.
        trail.thisTrail = trail.gameObject.AddComponent<Renderer>();
        trail.fadeInTime = fadeInTime;
        scene.Load();
        return trail;
    }

    [Fact]
    public void TrailFadesInHoldsThenFadesOut()
    {
        SM_trailFade trail = Trail(0.1f);
        // The cumulative times are 0.05, 1.0, 1.45 and 1.95 s. They expect half alpha midway
        // through the 0.1 s fade-in, full alpha at one second, half again during the fade-out and
        // nearly zero by its end.
        scene.Run(0.05f);
        Assert.Equal(0.5f, Alpha(trail), 0.02f);
        scene.Run(0.95f);
        Assert.Equal(1, Alpha(trail));
        scene.Run(0.45f);
        Assert.Equal(0.5f, Alpha(trail), 0.03f);
        scene.Run(0.5f);
        Assert.InRange(Alpha(trail), 0, 0.03f);
    }

    [Fact]
    public void TrailFadeInTimeHasAFloorOfAHundredthOfASecond()
    {
        // A fade-in time of 0 is raised to 0.01 s. A single frame already exceeds that, so alpha
        // is full after it.
        SM_trailFade trail = Trail(0);
        scene.Frame();
        Assert.Equal(0.01f, trail.fadeInTime);
        Assert.Equal(1, Alpha(trail));
    }
}

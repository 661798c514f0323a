/*
 * Tests a HingeMachinesObjects drag with a ThreadRenderer following its target, and an
 * ObjectRandomFlyingScript that must stay within the background.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MoverTests : Stage
{
    [Fact]
    public void ADragMovesTheHingesTargetAndItsThreadFollows()
    {
        World();
        var hinge = Sprite("Hinge", 0f, 0f, 1f).AddComponent<BoxCollider2D>().gameObject.AddComponent<HingeMachinesObjects>();
        hinge.IK_CCD = Make("Target", 2f, 1f).transform;
        hinge.focusPoint = Make("Focus", 0f, 3f).transform;
        var thread = Make("Thread").AddComponent<LineRenderer>().gameObject.AddComponent<ThreadRenderer>();
        thread.arrayOfThreadPoints = new[] { hinge.transform, hinge.IK_CCD };
        Begin();

        // Touching the hinge and moving by (1, -1) must move the target by the same amount, from
        // (2, 1) to (3, 0). The hinge should turn to about 90 degrees, and CameraController.stop
        // keeps the camera still until release.
        Host.TouchDown(At(Vector3.zero));
        Host.TouchMove(At(new Vector3(1f, -1f)));
        Host.Run(1f);
        Assert.Equal(new Vector2(3f, 0f), (Vector2)hinge.IK_CCD.position);
        Assert.Equal(90f, hinge.transform.rotation.eulerAngles.z, 0.5f);
        Assert.Equal(0f, Camera.main.transform.position.x);
        Assert.True(CameraController.stop);
        // The thread's second point must equal the target's position.
        Assert.Equal(hinge.IK_CCD.position, thread.GetComponent<LineRenderer>().GetPosition(1));
        Host.TouchUp();
        Assert.False(CameraController.stop);
    }

    [Fact]
    public void RandomFlyingStaysInsideTheBackground()
    {
        World();
        // The background is centred at x 10 and is 40x10, so the flyer must stay within x -10 to
        // 30 and y -5 to 5.
        background.transform.position = new Vector3(10f, 0f);
        var flyer = Make("Bird", 10f, 0f).AddComponent<ObjectRandomFlyingScript>();
        flyer.objectMovementCurve = new AnimationCurve(new Keyframe(0f, 0.2f));
        Begin();

        // 1200 frames are sampled, and the flyer must also span more than 10 units of x, so
        // standing still does not pass.
        var path = Enumerable.Range(0, 1200).Select(_ => { Host.Frame(); return flyer.transform.position; }).ToArray();
        Assert.All(path, p => Assert.True(p.x >= -10f && p.x <= 30f && p.y >= -5f && p.y <= 5f));
        Assert.True(path.Max(p => p.x) - path.Min(p => p.x) > 10f);
    }
}

/*
 * Checks that a drag on empty ground moves the camera the opposite way, that a held item or
 * CameraController.stop keeps it still, and that it is clamped at the background's edge.
 */
using UnityEngine;
using Xunit;

public class CameraTests : Stage
{
    [Fact]
    public void ADragOnEmptyGroundPansTheCamera()
    {
        World();
        Begin();

        Drag(Vector3.zero, new Vector3(-3f, 0f));

        Assert.Equal(new Vector3(3f, 0f, -10f), Camera.main.transform.position);
    }

    [Fact]
    public void TheCameraStaysInsideTheBackgroundAndStillWhileAnItemIsHeld()
    {
        World();
        var item = Item("Apple", 0f, -1f);
        Begin();
        var camera = Camera.main.transform;

        Drag(item.transform.position, new Vector3(-3f, -1f));
        Assert.Equal(0f, camera.position.x);
        CameraController.stop = true;
        Drag(Vector3.zero, new Vector3(-3f, 0f));
        Assert.Equal(0f, camera.position.x);
        Drag(Vector3.zero, new Vector3(-30f, 0f));
        // The expected x is 20 − 5·16/9 ≈ 11.111, compared to three decimals.
        Assert.Equal(20f - 5f * 16f / 9f, camera.position.x, 3);
    }
}

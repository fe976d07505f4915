/*
 * Tests the gradient mesh effect, the button press scaling and the camera shake. Mesh builds
 * vertices at the given heights, all with red 1, so an untouched vertex still reads 1. Red reads
 * one vertex's red channel back through PopulateUIVertex.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small effects (gradient, button press, camera shake).</summary>
public class EffectTests : GameTest
{
    static VertexHelper Mesh(params float[] heights)
    {
        VertexHelper mesh = new VertexHelper();
        foreach (float y in heights)
            mesh.AddVert(new UIVertex { position = new Vector3(0, y, 0), color = new Color32(1, 2, 3, 4) });
        return mesh;
    }

    static byte Red(VertexHelper mesh, int i)
    {
        UIVertex v = new UIVertex();
        mesh.PopulateUIVertex(ref v, i);
        return v.color.r;
    }

    [Fact]
    public void GradientColoursAMeshFromBottomToTop()
    {
        Gradient gradient = new GameObject("Label").AddComponent<Gradient>();
        gradient.bottomColor = new Color32(0, 0, 0, 255);
        gradient.topColor = new Color32(200, 0, 0, 255);
        VertexHelper mesh = Mesh(5, 10, 0, 2);
        gradient.ModifyMesh(mesh);
        // The heights span 0 to 10, and red moves from 0 to 200 across that span: 5 gives 100, 10
        // gives 200, 0 gives 0 and 2 gives 40.
        Assert.Equal(new byte[] { 100, 200, 0, 40 }, new[] { Red(mesh, 0), Red(mesh, 1), Red(mesh, 2), Red(mesh, 3) });

        // A disabled effect leaves the mesh alone.
        gradient.enabled = false;
        mesh = Mesh(0, 10);
        gradient.ModifyMesh(mesh);
        Assert.Equal(1, Red(mesh, 1));
    }

    [Fact]
    public void ButtonEffectGrowsWhilePressedAndShrinksBack()
    {
        ButtonEffect effect = new GameObject("Button").AddComponent<ButtonEffect>();
        Transform button = effect.transform;
        Engine.Step();
        effect.OnPointerDown();
        Engine.Step();
        // One frame into the press, the scale is between its rest value and its pressed value.
        // After 0.5 s it reaches 1.1 on x and y, while z stays 1.
        Assert.InRange(button.localScale.x, 1.01f, 1.09f);
        Wait(0.5f);
        Assert.Equal(new Vector3(1.1f, 1.1f, 1f), button.localScale);
        effect.OnPointerUp();
        Engine.Step();
        Wait(0.5f);
        Assert.Equal(Vector3.one, button.localScale);

        // Released during the growth: the growth stops and the button ends at rest.
        effect.OnPointerDown();
        Engine.Step();
        effect.OnPointerUp();
        Engine.Step();
        Wait(0.5f);
        Assert.Equal(Vector3.one, button.localScale);
    }

    [Fact]
    public void CameraShakesOnlyInPlayAndReturns()
    {
        Transform cam = CameraShake.instance.transform;
        Vector3 rest = cam.localPosition;
        CameraShake.instance.StartShaking(1);
        Wait(2);
        // Outside a round, the shake leaves the camera at rest but stays pending.
        Assert.Equal(rest, cam.localPosition);
        Assert.True(CameraShake.instance.shaking);

        StartRound(1);
        // Once a round starts, the pending shake moves the camera. It ends within 1.5 s, with the
        // camera back at rest.
        Assert.NotEqual(rest, cam.localPosition);
        Wait(1.5f);
        Assert.False(CameraShake.instance.shaking);
        Assert.Equal(rest, cam.localPosition);
    }
}

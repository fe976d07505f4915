using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small effects (gradient, button press, camera shake) and the MiniJSON helpers.</summary>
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
        Assert.Equal(rest, cam.localPosition);
        Assert.True(CameraShake.instance.shaking);

        StartRound(1);
        Assert.NotEqual(rest, cam.localPosition);
        Wait(1.5f);
        Assert.False(CameraShake.instance.shaking);
        Assert.Equal(rest, cam.localPosition);
    }

    [Fact]
    public void MiniJsonEncodesAndDecodes()
    {
        string json = new Dictionary<string, object> { { "name", "Mike" }, { "coins", 3 } }.toJson();
        Dictionary<string, object> back = json.DictionaryFromJson();
        Assert.Equal("Mike", back["name"]);
        Assert.Equal(3.0, back["coins"]);
        Assert.Equal("x", new Dictionary<string, string> { { "k", "x" } }.toJson().DictionaryFromJson()["k"]);
        Assert.Equal(new List<object> { "a", "b" }, new List<string> { "a", "b" }.toJson().arrayListFromJson());
        Assert.Equal(new List<object> { 1.0, "b" }, new List<object> { 1, "b" }.toJson().arrayListFromJson());
    }

    [Fact]
    public void MiniJsonGivesNullForTheWrongKind()
    {
        Assert.Null("[1,2]".DictionaryFromJson());
        Assert.Null("{\"a\":1}".arrayListFromJson());
        Assert.Null("{oops".DictionaryFromJson());
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three star images of the level won panel. Serializable so the owning panel keeps the
/// references with itself; GameOverPanel.SetStar swaps their sprites.
/// </summary>
[System.Serializable]
public class Stars
{
    public Image star01;
    public Image star02;
    public Image star03;
}

using UnityEngine;

/// <summary>
/// The game background: one per city, ten levels a city, and a particle effect that starts with
/// the round.
/// </summary>
public class BGScript : MonoBehaviour
{
    public static BGScript instance;

    /// <summary>
    /// One background per city, in level order.
    /// </summary>
    public GameObject[] backgrounds;
    public GameObject particle;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Shows the background of the level's city only: levels 1-10 the first, 11-20 the second and so
    /// on. The particle waits for the tap to start.
    /// </summary>
    public void SetBG(int level)
    {
        int city = (level - 1) / 10;

        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].SetActive(i == city);
        }
        particle.SetActive(false);
    }

    public void ActivateParticle()
    {
        particle.SetActive(true);
    }
}

/// <summary>
/// The dollar goal of each of the 50 levels. Each city of ten levels starts at its own base and
/// every level adds 8% of that base, rounded down to tens: level 1 needs 150, level 10 needs 250,
/// level 11 needs 450 and level 50 needs 13,760.
/// </summary>
[System.Serializable]
public class LevelGoal
{
    public int[] cityGoals = { 150, 450, 1000, 2200, 8000 };
    /// <summary>
    /// Percent of the city's base added per level inside the city.
    /// </summary>
    public int levelStepPercent = 8;

    public int GetLevelGoal(int level)
    {
        int city = (level - 1) / 10;
        int levelInCity = (level - 1) % 10;

        int goal = cityGoals[city] * (100 + levelStepPercent * levelInCity) / 100;
        return goal / 10 * 10;
    }
}

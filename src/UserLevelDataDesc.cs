/// <summary>
/// Row of user level data: level, experience to level up, max plane count and rewards.
/// </summary>
public struct UserLevelDataDesc
{
    public int user_level;
    public int level_up_exp;
    public int max_plane;
    public decimal level_up_reward;
    public int reward_diamond;
}

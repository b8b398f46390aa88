namespace AvatarProject
{
    /// <summary>
    /// One dress-matching table: GetMatchRules loads the rule file, Match maps a feature index to an item name.
    /// </summary>
    public interface IMatchContext
    {
        void GetMatchRules();
        string Match(int index);
    }
}

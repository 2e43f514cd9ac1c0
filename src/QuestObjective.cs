/// <summary>
/// One objective of a quest; a locked one opens when the one before it is completed.
/// </summary>
public class QuestObjective
{
    public int id;
    public string text;
    public bool optional;
    public bool locked;
}

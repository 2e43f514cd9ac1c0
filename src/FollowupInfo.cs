/// <summary>
/// Describes one queued follow-up: a card or an adventure consequence, given by id, with the first
/// player's profession and the date when it was made. The empty constructor leaves every field at
/// its default.
/// </summary>
public class FollowupInfo
{
    public Type type;
    public int id; // card id or adventure id
    public Player.Profession firstPlayerProfession;
    public MartianDate date;

    public FollowupInfo()
    {
    }

    public FollowupInfo(Type type, int id, Player.Profession firstPlayerProfession, MartianDate date)
    {
        this.type = type;
        this.id = id;
        this.firstPlayerProfession = firstPlayerProfession;
        // copied: the scenario date keeps ticking
        this.date = new MartianDate(date);
    }

    public enum Type
    {
        Card,
        AdventureConsequence
    }
}

/// <summary>
/// A card's threat, shown on the round its wait counter reaches 0.
/// </summary>
public class ThreatNotification
{
    public int roundNumber;
    public int cardId;
    public string threatText;
    public Player.Profession playerProfession;
    public MartianDate eventStartDate;
    public int roundsToWaitCounter;

    public bool isActive()
    {
        return roundsToWaitCounter == 0;
    }
}

/// <summary>
/// A follow-up waiting for the next round; RoundTick of FollowupsController triggers it.
/// </summary>
public class Followup
{
    public FollowupInfo info;
    public bool isTirggered;
}

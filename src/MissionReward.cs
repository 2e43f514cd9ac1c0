using System;

/// <summary>
/// The reward after a won campaign mission; its accept button closes it and goes on.
/// </summary>
public class MissionReward : MessageScreen
{
    public void ShowRewards(Action after)
    {
        Show(string.Empty, I18n.instance.GetValue("MissionRewardText"), after);
    }
}

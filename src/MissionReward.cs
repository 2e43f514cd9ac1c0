using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionReward : MonoBehaviour
{
    public Text rewardText;

    private Action after;

    public void ShowRewards(Action after)
    {
        this.after = after;
        rewardText.text = I18n.instance.GetValue("MissionRewardText");
        gameObject.SetActive(true);
    }

    public void Close()
    {
        Action action = after;
        after = null;
        gameObject.SetActive(false);
        if (action != null)
            action();
    }
}

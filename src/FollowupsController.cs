/*
 * Keeps the queued follow-ups of the scenario in play. Each one is added untriggered, marked at
 * the first RoundTick and removed at the second, so it stays for one round. SaveState and
 * RestoreState copy the list but share its entries.
 */
using System.Collections.Generic;
using UnityEngine;
using GameSave;

public class FollowupsController : MonoBehaviour
{
    public static FollowupsController instance;

    public List<Followup> followups = new List<Followup>();

    private void Awake()
    {
        instance = this;
    }

    public void PrepareForScenario()
    {
        followups.Clear();
    }

    public void AddFollowup(FollowupInfo info)
    {
        followups.Add(new Followup { info = info, isTirggered = false });
    }

    /// <summary>
    /// Drops the follow-ups shown last round and triggers the rest for this round.
    /// </summary>
    public void RoundTick()
    {
        // Removing before marking matters: marking first would drop new follow-ups in the same
        // tick.
        followups.RemoveAll(f => f.isTirggered);
        foreach (Followup f in followups)
            f.isTirggered = true;
    }

    public FollowupStateData SaveState()
    {
        return new FollowupStateData { followups = new List<Followup>(followups) };
    }

    public void RestoreState(FollowupStateData data)
    {
        if (data == null)
            return;
        followups = new List<Followup>(data.followups);
    }
}

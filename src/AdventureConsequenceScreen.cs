/*
 * Looks up the adventure whose id is in the follow-up and shows its consequence text, or an empty
 * message when no adventure has that id.
 */
using System;

public class AdventureConsequenceScreen : MessageScreen
{
    public void Show(string title, FollowupInfo info, Action onNext, Action onBack)
    {
        Adventure adventure = FileStructureInterface.instance.adventures.Find(x => x.id == info.id);
        Show(title, adventure != null ? adventure.ToStringConsequence() : string.Empty, onNext, onBack);
    }
}

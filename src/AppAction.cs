public class AppAction
{
    [System.Xml.Serialization.XmlElement("type")]
    public Type type;

    /// <summary>
    /// XmlSerializer requires this public parameterless constructor.
    /// </summary>
    public AppAction()
    {
        type = Type.None;
    }

    public AppAction(Type type)
    {
        this.type = type;
    }

    /// <summary>
    /// XML stores member names as text, so renaming one breaks saved data.
    /// </summary>
    public enum Type
    {
        None,
        DecreaseTotalRounds,
        IncreaseTotalRounds,
        HideTotalRounds,
        ShowTotalRounds,
        MCEICommunicationDown,
        MCEICommunicationRestore,
        MCEICommDownContinue,
        MakeQuestsOptional,
        DecreaseRoundsAndMakeQuestsOptional,
        SkipMalfunctionPhase,
        CompleteMission,
        ChangeFirstPlayer
    }
}

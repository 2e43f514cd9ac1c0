/// <summary>
/// A chosen player; a value type, so changes are written back into PlayerController.players.
/// </summary>
public struct Player
{
    public int id;
    public string name;
    public bool isFirstPlayer;
    public Profession profession;

    public enum Profession
    {
        Medic,
        Geologist,
        Engineer,
        Biologist
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSave;

/// <summary>
/// The chosen players, in the order they were chosen; the first one is the first player.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;

    public List<Toggle> playerToggles = new List<Toggle>(); // index = (int)Player.Profession
    public List<Player> players = new List<Player>();

    private void Awake()
    {
        instance = this;
    }

    // called by every player toggle
    public void OnPlayerToggle(bool isOn)
    {
        players.RemoveAll(p => !playerToggles[(int)p.profession].isOn);
        for (int i = 0; i < playerToggles.Count; i++)
        {
            var profession = (Player.Profession)i;
            if (playerToggles[i].isOn && !players.Exists(p => p.profession == profession))
                players.Add(new Player { profession = profession });
        }

        for (int i = 0; i < players.Count; i++)
        {
            Player p = players[i];
            p.id = i;
            p.name = p.profession.ToString();
            p.isFirstPlayer = i == 0;
            players[i] = p;
        }
    }

    public bool Is13Players()
    {
        return players.Count >= 1 && players.Count <= 3;
    }

    public List<PlayerData> Save()
    {
        return players.ConvertAll(p => new PlayerData
        {
            id = p.id,
            name = p.name,
            isFirstPlayer = p.isFirstPlayer,
            profession = p.profession
        });
    }

    public void Restore(List<PlayerData> data)
    {
        if (data == null)
            return;
        // toggles first: their callbacks rebuild the list, which is then replaced by the saved one
        for (int i = 0; i < playerToggles.Count; i++)
        {
            var profession = (Player.Profession)i;
            playerToggles[i].isOn = data.Exists(d => d.profession == profession);
        }
        players = data.ConvertAll(d => new Player
        {
            id = d.id,
            name = d.name,
            isFirstPlayer = d.isFirstPlayer,
            profession = d.profession
        });
    }
}

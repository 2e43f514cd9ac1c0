/*
 * Shows the buttons of the professions in the game and passes the chosen player's name to
 * ScenarioPlayer as the one who died; Cancel only hides the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button per profession (index = profession); only the playing ones are shown.
/// </summary>
public class DeadPlayerSelectionScreen : MonoBehaviour
{
    public List<Button> playerButtons;

    public void Show()
    {
        for (int i = 0; i < playerButtons.Count; i++)
        {
            // The index is copied into a loop-local variable so the lambda compares against this
            // iteration's value, not the shared loop counter.
            int profession = i;
            bool isPlaying = PlayerController.instance.players.Exists(x => (int)x.profession == profession);
            playerButtons[i].gameObject.SetActive(isPlaying);
        }
        gameObject.SetActive(true);
    }

    public void Choose(int profession)
    {
        gameObject.SetActive(false);
        Player player = PlayerController.instance.players.Find(x => (int)x.profession == profession);
        ScenarioPlayer.instance.DeathConfirm(player.name);
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Shows up to four player figures on a SaveElement, one child object per profession. InitViews
 * runs lazily, on Awake or on the first SetPlayers call. It records the children Player1 to
 * Player4 with their local positions and rotations, and adds a null placeholder for any missing
 * child so that indexes 0 to 3 stay aligned. SetPlayers hides every figure, then shows the one for
 * each player's profession and moves it to one of the four recorded slots, chosen by the player's
 * place in the list and the list's length.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveElementPlayers : SaveElement
{
    List<Vector3> positions;
    List<Quaternion> rotations;
    List<GameObject> playerViews;

    override protected void Awake()
    {
        base.Awake();

        type = SaveElementType.Players;
        InitViews();
    }

    private void InitViews()
    {
        if (playerViews == null)
        {
            playerViews = new List<GameObject>();
            positions = new List<Vector3>();
            rotations = new List<Quaternion>();

            // Slots come from the children's editor placement, so a missing child leaves a zero
            // position and a default rotation at that index.
            for (int i = 1; i <= 4; i++)
            {
                var p = gameObject.transform.Find("Player" + i);
                if (p)
                {
                    playerViews.Add(p.gameObject);
                    positions.Add(p.localPosition);
                    rotations.Add(p.localRotation);
                }
                else
                {
                    playerViews.Add(null);
                    positions.Add(new Vector3());
                    rotations.Add(new Quaternion());
                }
            }
        }
    }

    public void SetPlayers(List<Player> playerList)
    {
        if (playerList == null) return;

        InitViews();

        foreach (var p in playerViews)
            if (p != null) p.SetActive(false);

        var count = 0;
        foreach (var p in playerList)
        {
            count++;
            // Medic maps to Player1, Geologist to Player2, Engineer to Player3 and Biologist to
            // Player4; any other profession shows nothing but still advances count.
            GameObject view = null;
            switch (p.profession)
            {
                case Player.Profession.Medic:
                    view = playerViews[0];
                    break;
                case Player.Profession.Geologist:
                    view = playerViews[1];
                    break;
                case Player.Profession.Engineer:
                    view = playerViews[2];
                    break;
                case Player.Profession.Biologist:
                    view = playerViews[3];
                    break;
            }

            if (view != null)
            {
                view.gameObject.SetActive(true);
                // Slot choice: two players use slots 0 and 2, three use 0, 1 and 3, and four use 0
                // to 3, so the last player always ends on the far slot; a fifth or later player
                // gets slot 0.
                var layout = 0;
                if (count == 2)
                    layout = (playerList.Count > 2) ? 1 : 2;
                if (count == 3)
                    layout = (playerList.Count > 3) ? 2 : 3;
                if (count == 4)
                    layout = 3;
                view.transform.localPosition = positions[layout];
                view.transform.localRotation = rotations[layout];
            }
        }
    }
}

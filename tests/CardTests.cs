/*
 * Checks how event cards are chosen and applied in a mission, using the shared Play helpers and
 * the active card id read from the player's save state. Custom builds a six-round scenario from
 * tags and a list of cards, each with the rounds it is pinned to, so a test can fix which card
 * should be active on each round. Tests then step through rounds with Play.Pass and Play.Next.
 * They compare popup names, screen lines, deck contents, the round counter and the screen tint
 * with what the cards should cause.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CardTests : SceneTest
{
    static ScenarioPlayer Sp => ScenarioPlayer.instance;
    /// <summary>
    /// Id of the card in play, read from a fresh save state on each access.
    /// </summary>
    static int Active => Sp.SaveState().activeCardId;

    /// <summary>
    /// Each tuple is a card id and the rounds it is pinned to; an empty list leaves the card
    /// unpinned. Quests and other fields are left for the caller to set.
    /// </summary>
    static Scenario Custom(string[] tags, params (int id, int[] turns)[] cards) => new Scenario
    {
        id = 99, title = "Test", code = "T99", numberOfRounds = 6, roundNumberFor13Players = 1, winThreshold = 100, cardTags = tags.ToList(),
        cards = cards.Select(c => new ScenarioCard { cardID = c.id, turns = c.turns.ToList() }).ToList()
    };

    [Fact]
    public void EventCardsDrawnAndAppliedEachRound()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Player_Geologist", "click Player_Biologist", "click Mission_M04", "click Medium");
        Assert.Equal("IntroOutro,RoundIntro,Facilities,Fluff,Phase,Phase,Phase", Play.Pass());
        Play.Sees("Text RoundCounter: 1/3", "Text LogRecord16: Early Launch (2 rounds left)");
        Play.Next();
        Assert.Equal("Phase,CleanUp,RoundIntro,Facilities,Fluff,Phase", Play.Next());
        // By the third round the counter no longer shows a limit and the success popup is up, with
        // card 14 active and the screen in the mceiDownColor tint.
        Play.Sees("Text RoundCounter: 3", "Button SuccessAccept");
        Assert.Equal(14, Active);
        Assert.Equal(ScreenTintController.instance.mceiDownColor, ScreenTintController.instance.tint.color);
        Run("click SuccessAccept");
        Play.Sees("Text MainMenuTitle: Main menu");
    }

    [Fact]
    public void DeckFromTagsWithoutRepeatsAndScenarioCardsOnTheirRound()
    {
        Run("click Player_Medic");
        // Cards 9 and 13 are pinned and card 3 is not; the tag list repeats Routine, yet the deck
        // must still hold each id once.
        Scenario s = Custom(new[] { "Routine", "Routine", "Space" }, (9, new[] { 1 }), (13, new[] { 2, 3 }), (3, new int[0]));
        s.hardcoreEvent = true;
        Play.Begin(s);
        int hardcore = Sp.SaveState().hardcoreEventRound;
        // With hardcoreEvent set, one round from 3 to 6 is picked for the hardcore card.
        Assert.InRange(hardcore, 3, 6);
        var deck = new List<int>(Sp.eventDeckCardIDs);
        // The deck holds the unpinned card 3 plus tag-drawn cards, ids 3, 5 and 6 in some order,
        // and neither pinned card.
        Assert.Equal(new[] { 3, 5, 6 }, deck.OrderBy(x => x));
        for (int round = 1; round <= 6; round++)
        {
            if (round > 1)
            {
                // The deck is copied before NextRound, so deck[0] is the card the coming round
                // should draw.
                deck = new List<int>(Sp.eventDeckCardIDs);
                Play.Next();
            }
            // The hardcore round takes priority over a pinned card. Example: with hardcore 4, the
            // expected ids are 9, deck head, 13, 8, deck head, deck head, so card 13 shows only on
            // round 3 although it is pinned to 2 and 3.
            int expected = round == hardcore ? 8 : round == 1 ? 9 : round == 3 ? 13 : deck[0];
            Assert.Equal(expected, Active);
        }
    }

    [Fact]
    public void TagsNeverPullATurnCardIntoTheDeck()
    {
        Run("click Player_Medic");
        for (int seed = 0; seed < 20; seed++)
            foreach (string code in new[] { "M01", "M02" })
            {
                // Re-seeding Unity's random before each run makes each of the 20 seeds give a
                // repeatable deck.
                UnityEngine.Random.InitState(seed);
                Play.Begin(Play.Sc(code));
                // No card pinned to a round in the scenario may also appear in its tag-built deck.
                Assert.Empty(Sp.eventDeckCardIDs.Intersect(Play.Sc(code).cards.Where(c => c.turns.Count > 0).Select(c => c.cardID)));
            }
    }

    [Fact]
    public void EachAppActionShows()
    {
        Run("click Player_Medic", "click Player_Engineer");
        Scenario s = Custom(new string[0], (3, new int[0]));
        s.quests = new List<int> { 1 };
        Play.Begin(s);
        Play.Pass();
        // Each action is paired with the counter it should leave, starting from 1/6. The limit
        // goes up and down by one, is hidden and shown, is hidden by MCEICommDownContinue, comes
        // back on MCEICommunicationRestore, and finally drops to 5.
        var steps = new[] { (AppAction.Type.IncreaseTotalRounds, "1/7"), (AppAction.Type.DecreaseTotalRounds, "1/6"), (AppAction.Type.HideTotalRounds, "1"),
            (AppAction.Type.ShowTotalRounds, "1/6"), (AppAction.Type.MCEICommDownContinue, "1"), (AppAction.Type.MCEICommunicationRestore, "1/6"),
            (AppAction.Type.DecreaseRoundsAndMakeQuestsOptional, "1/5") };
        foreach (var (type, counter) in steps)
        {
            Sp.ExecuteAppAction(new AppAction(type));
            Play.Sees("Text RoundCounter: " + counter);
            // The tint holds mceiDownColor only right after MCEICommDownContinue.
            Assert.Equal(type == AppAction.Type.MCEICommDownContinue, ScreenTintController.instance.tint.color == ScreenTintController.instance.mceiDownColor);
        }
        Run("click ToggleQuests");
        Play.Sees("Text Objective1_1: Place the habitat (optional)");
        // After DecreaseRoundsAndMakeQuestsOptional, the quest is marked optional and mandatory
        // quests count as done.
        Assert.True(QuestsController.instance.AreMandatoryQuestsDone());
        Sp.ExecuteAppAction(new AppAction(AppAction.Type.MCEICommunicationDown));
        // MCEICommunicationDown sets the limit to 1 and tints the screen.
        Assert.Equal(1, Sp.roundsLimit);
        Assert.Equal(ScreenTintController.instance.mceiDownColor, ScreenTintController.instance.tint.color);
        var players = PlayerController.instance.players;
        for (int i = 1; i <= 2; i++)
        {
            Sp.ExecuteAppAction(new AppAction(AppAction.Type.ChangeFirstPlayer));
            // With two players the first-player flag swaps on each call: after one call the second
            // player holds it, after two the first player holds it again.
            Assert.Equal(new[] { i % 2 == 0, i % 2 == 1 }, players.Select(p => p.isFirstPlayer));
        }
        Play.Begin(Custom(new string[0], (6, new[] { 1 })));
        // A scenario whose round-1 card is 6 gives a first pass without the Facilities popup.
        Assert.Equal("RoundIntro,Fluff,Phase,Phase,Phase", Play.Pass());
    }

    [Fact]
    public void FollowupCardThreatAndQuestComeWhenDue()
    {
        Run("click Player_Medic");
        // Card 2 is pinned to round 1, card 1 to round 2, card 4 to round 3, and card 3 is
        // unpinned.
        Play.Begin(Custom(new string[0], (2, new[] { 1 }), (1, new[] { 2 }), (4, new[] { 3 }), (3, new int[0])));
        Assert.Equal("RoundIntro,Facilities,Fluff,Phase,Phase,Phase", Play.Pass());
        Assert.Equal("Phase,CleanUp,RoundIntro,Facilities,Fluff,Phase,Phase,Phase", Play.Next());
        // Round 3 is stepped by hand, so the Aftershock phase screen can be checked before it is
        // accepted.
        Run("click NextRound", "click PhaseAccept", "click CleanUpAccept", "click RoundIntroAccept");
        Play.Sees("Text PhaseTitle: Aftershock");
        Run("click PhaseAccept");
        // The threat message ends with a blank line and the current date.
        Play.Sees("Text ThreatMessage: The dust devil hits the greenhouse: discard 2 food.\\n\\n" + Sp.date);
        // Pass begins at the threat popup already on screen, before this round's facilities and
        // phases.
        Assert.Equal("Threat,Facilities,Fluff,Phase,Phase,Phase", Play.Pass());
        Run("click ToggleQuests");
        // The Lost Rover quest has joined the quest list by this round.
        Play.Sees("Text Quest3: Lost Rover");
        Assert.Equal("Phase,CleanUp,RoundIntro,Facilities,Fluff,Phase,Phase,Phase", Play.Next());
    }

    [Fact]
    public void ShippedM01ShowsTheDustDevilThreatWithinTheMission()
    {
        Run("click Player_Medic", "click Mission_M01", "click Easy", "click StepReady", "click HintNext", "click HintDone");
        // wait is the number of rounds card 2 holds back its threat, taken from the loaded card
        // data.
        int devil = -1, threats = 0, wait = FileStructureInterface.instance.cards.Find(c => c.id == 2).threatRounds;
        // Round 0 is the first pass, before any NextRound; roundsLimit is read again on each loop.
        for (int round = 0; round <= Sp.roundsLimit; round++)
        {
            string seen = round == 0 ? Play.Pass() : Play.Next();
            if (Active == 2)
                devil = round;
            bool threat = seen.Contains("RoundIntro,Threat,");
            // A threat popup must appear exactly on round devil + wait and on no other. Until card
            // 2 has been active, devil stays -1, so no threat is allowed. Example: card 2 active
            // on round 1 with wait 2 means the threat shows on round 3.
            Assert.Equal(devil >= 0 && round == devil + wait, threat);
            if (threat)
            {
                threats++;
                Assert.Equal("The dust devil hits the greenhouse: discard 2 food.\n\n" + Sp.date, Find<UnityEngine.UI.Text>("ThreatMessage").text);
            }
        }
        // Exactly one threat shows within the mission, and one more round then ends it in failure
        // as time runs out.
        Assert.Equal(1, threats);
        Play.Next();
        Play.Sees("Text FailureMessage: Time is up. The mission failed.");
    }

    [Fact]
    public void AltScenarioCardSwapsMissionAtNextRound()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Player_Geologist", "click Player_Biologist");
        // Card 11 on round 1 brings the alternative mission; card 3 is on round 2 and card 6 is
        // unpinned.
        Play.Begin(Custom(new string[0], (11, new[] { 1 }), (3, new[] { 2 }), (6, new int[0])));
        Play.Pass();
        Play.Sees("Text LogRecord11: Buried Cache (3 rounds left)");
        Run("click AltScenario");
        Play.Sees("Text AltChoiceMessage: Switch to the mission: Evacuation");
        // Rejecting keeps the current mission, and both log records count down on the next round.
        Run("click AltChoiceReject");
        Play.Next();
        Play.Sees("Text MissionTitle: TEST", "Text LogRecord3: Quiet Sol (2 rounds left)", "Text LogRecord11: Buried Cache (2 rounds left)");
        Run("click AltScenario", "click AltChoiceAccept");
        // The accepted switch happens at the next round. The new mission's intro shows, the round
        // number carries on at 3, and card 14 is active.
        Assert.Equal("Phase,CleanUp,IntroOutro,RoundIntro,Facilities,Fluff,Phase", Play.Next());
        Play.Sees("Text MissionTitle: EVACUATION");
        Assert.Equal(3, Sp.roundNumber);
        Assert.Equal(14, Active);
    }
}

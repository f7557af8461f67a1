/*
 * Plays the game's main scene through Host by clicking objects by name and reading what is shown.
 * This covers panel visibility, Text contents, Image sprites and fill amounts, and GameManager's
 * private town and lastSacrifice fields, read by reflection. The constructor loads a new scene for
 * each test. Every Click is followed by Host.Settle, while RunFrames is used where the timing
 * itself is checked. PlayToSacrifice is the shared route from the title screen to choosing a
 * sacrifice.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Plays scene "main" as the start builds it, clicking as a player does.
public class SceneTests
{
    /// <summary>
    /// One task per family, in family order; index i - 1 belongs to button Family i.
    /// </summary>
    private static readonly string[] tasks = { "Forage", "Build", "Evangelize", "Forage", "Build" };

    public SceneTests()
    {
        // The builder is set before LoadLevel, so loading "main" builds the scene through
        // MainScene.Build.
        Engine.sceneBuilder = MainScene.Build;
        Application.LoadLevel("main");
        Host.Settle();
    }

    private static void Click(params string[] names)
    {
        foreach (string name in names)
        {
            Assert.True(Host.Click(name), name + " can't be clicked");
            Host.Settle();
        }
    }

    private static GameObject Find(string name, string parent = null)
    {
        // With a parent, exactly one child must have the name, or Single throws. This resolves
        // names such as "Action" and "Bar" that occur under several objects.
        return parent == null ? Host.Find(name) : Host.Find(parent).children.Single(c => c.name == name);
    }

    private static bool Shows(string name)
    {
        // activeInHierarchy also counts an object as hidden when one of its parents is inactive.
        return Find(name).activeInHierarchy;
    }

    private static string Text(string name, string parent = null)
    {
        return Find(name, parent).GetComponent<Text>().text;
    }

    private static GameManager Game
    {
        get { return Find("GameManager").GetComponent<GameManager>(); }
    }

    private static T Field<T>(object target, string name)
    {
        // Only non-public instance fields are searched; if the name is wrong, GetField returns
        // null and the call throws.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    private static TownData Town
    {
        // TownData is a class, so tests that assign Town.food and the other stats change the
        // game's live town.
        get { return Field<TownData>(Game, "town"); }
    }

    private static void PlayToSacrifice()
    {
        Click("Start", "CloseTutorial");
        for (int i = 1; i <= 5; i++) Click("Family" + i, tasks[i - 1]);
        // End shows the food result, the next three Nexts show building, sermons and secrecy, and
        // the fourth opens the sacrifice panel.
        Click("End", "Next", "Next", "Next", "Next");
    }

    [Fact]
    public void StartShowsTheTownAndTheTutorialAndCreditsOpenAndClose()
    {
        // Credits can be opened from the title screen before Start.
        Click("Credits");
        Assert.True(Shows("CreditsPanel"));
        Click("CloseCredits");
        Assert.False(Shows("CreditsPanel"));

        Click("Start");
        Assert.False(Shows("TitlePanel"));
        Assert.True(Shows("TownPanel"));
        Assert.True(Shows("TutorialPanel"));
        Click("CloseTutorial");
        Assert.False(Shows("TutorialPanel"));
    }

    [Fact]
    public void AFamilyShowsItsPanelWithADialogueLineAndItsStinger()
    {
        Click("Start", "CloseTutorial");
        // With the family devastated, the dialogue is expected to contain the name stored in
        // GameManager's lastSacrifice.
        Game.familyDataList[0].isDevastated = true;
        string sounds = AudioTests.Sounds(() => Click("Family1"));

        Assert.True(Shows("FamilyPanel"));
        Assert.Equal("Ashdown Family", Text("FamilyName"));
        Assert.Equal("Maren Ashdown", Text("Leader"));
        Assert.Equal("Action: None", Text("Action", "FamilyPanel"));
        Assert.Contains(Field<SacrificeData>(Game, "lastSacrifice").name, Text("Dialogue"));
        Assert.Contains("sound: GEM_AshdownStinger", sounds);
    }

    [Fact]
    public void ATaskMarksTheFamilyAndEndWaitsForAllFive()
    {
        Click("Start", "CloseTutorial");
        for (int i = 1; i <= 5; i++)
        {
            // End refuses clicks until all five families have a task, and Host.Click returns false
            // when it does.
            Assert.False(Host.Click("End"));
            Click("Family" + i, tasks[i - 1]);
            Assert.False(Shows("FamilyPanel"));
            // Each FamilyAction name matches the task button's name and the icon sprite's name.
            Assert.Equal(tasks[i - 1], Game.familyDataList[i - 1].Action.ToString());
            Image icon = Find("Action", "Family" + i).GetComponent<Image>();
            Assert.True(icon.enabled);
            Assert.Equal(tasks[i - 1], icon.sprite.name);
            Assert.True(Find("Ready", "Family" + i).GetComponent<Image>().enabled);
        }
        Assert.True(Host.Click("End"));
    }

    [Fact]
    public void EndShowsTheFoodGainAndDecayAndResetsTheTasks()
    {
        Click("Start", "CloseTutorial");
        for (int i = 1; i <= 5; i++) Click("Family" + i, "Forage");
        Click("End");

        Match food = Regex.Match(Text("ResultsText"), @"^The families gathered (\d+) food\.\nThe village ate (\d+) food\.$");
        Assert.True(food.Success, Text("ResultsText"));
        int gained = int.Parse(food.Groups[1].Value);
        int eaten = int.Parse(food.Groups[2].Value);
        // Five foraging families gather 33 to 53 food, and the village eats 11 to 15.
        Assert.InRange(gained, 33, 53);
        Assert.InRange(eaten, 11, 15);
        // Food starts at 55, the gain is capped at 100 and then the eaten amount is subtracted.
        // For example, a gain of 50 and 12 eaten gives min(100, 105) - 12 = 88.
        Assert.Equal(Math.Min(100, 55 + gained) - eaten, Town.food);
        Assert.Equal(Town.food / 100f, Find("Bar", "Food").GetComponent<Image>().fillAmount);
        // After End, every task is back to None and the task icons are hidden.
        Assert.All(Game.familyDataList, f => Assert.Equal(FamilyAction.None, f.Action));
        Assert.False(Find("Action", "Family1").GetComponent<Image>().enabled);
    }

    [Fact]
    public void NextStepsThroughEveryStatThenShowsFiveCandidates()
    {
        Click("Start", "CloseTutorial");
        for (int i = 1; i <= 5; i++) Click("Family" + i, tasks[i - 1]);
        Click("End");
        Assert.StartsWith("The families gathered", Text("ResultsText"));
        string[] results = { "The families built", "Sermons raised happiness", "Secrecy rose by" };
        foreach (string result in results)
        {
            Click("Next");
            Assert.StartsWith(result, Text("ResultsText"));
            Assert.False(Shows("SacrificePanel"));
        }
        Assert.Equal("Secrecy", Find("ResultsIcon").GetComponent<Image>().sprite.name);

        Click("Next");
        Assert.False(Shows("ResultsPanel"));
        Assert.True(Shows("SacrificePanel"));
        // Each candidate's description lists two of these six traits, separated by a comma and a
        // space.
        string[] traits = { "Strong back", "Devout", "Keeps secrets", "frail", "gossips", "greedy" };
        for (int i = 1; i <= 5; i++)
        {
            // The candidate name is one word followed by the surname of the family in the same
            // position.
            Assert.Matches(@"^\w+ " + Game.familyDataList[i - 1].familyName + "$", Text("Name", "Sacrifice" + i));
            string[] desc = Text("Desc", "Sacrifice" + i).Split(", ");
            Assert.Equal(2, desc.Length);
            Assert.All(desc, d => Assert.Contains(d, traits));
        }
    }

    [Fact]
    public void ASacrificeDevastatesItsFamilyChangesTheTownAndTellsItsStory()
    {
        PlayToSacrifice();
        TownData before = new TownData { food = Town.food, shelter = Town.shelter, happiness = Town.happiness, secrecy = Town.secrecy };
        string villager = Text("Name", "Sacrifice2").Split(' ')[0];

        Assert.True(Host.Click("Sacrifice2"));
        Func<int[]> stats = () => new[] { Town.food, Town.shelter, Town.happiness, Town.secrecy, Town.population, Game.familyDataList[1].happiness };
        // The stats are captured right after the first click. A second click half a second later
        // is still accepted but changes none of them.
        int[] chosen = stats();
        Engine.RunFrames(0.5f);
        Assert.True(Host.Click("Sacrifice2"));
        Assert.Equal(chosen, stats());
        // The animation is still showing 2.1 seconds after the choice, and Settle then runs it to
        // its end.
        Engine.RunFrames(1.6f);
        Assert.True(Shows("SacrificeAnimation"));
        Host.Settle();

        Assert.True(Game.familyDataList[1].isDevastated);
        Assert.NotEqual(before.food, Town.food);
        Assert.NotEqual(before.happiness, Town.happiness);
        Assert.True(Town.population < 1000);
        Assert.False(Shows("SacrificeAnimation"));
        string story = Text("SacrificeResultsText");
        // The second candidate belongs to the second family, the Thorne family, which also becomes
        // devastated.
        Assert.StartsWith(villager + " was led to the standing stone at dawn.\nThe Thorne family mourns.", story);
        Assert.DoesNotContain("%", story);
    }

    [Fact]
    public void ContinueStartsANewTurnInTheNextSeason()
    {
        PlayToSacrifice();
        // A full turn ending with Continue moves the town to Summer and shows its sprite.
        Click("Sacrifice1", "Continue");
        Assert.Equal(Season.Summer, Town.season);
        Assert.Equal("Summer", Find("Season").GetComponent<Image>().sprite.name);
        Assert.True(Shows("TownPanel"));
        Assert.False(Shows("SacrificeResultsPanel"));
        // The new turn needs new tasks before End can be clicked.
        Assert.False(Host.Click("End"));
    }

    [Fact]
    public void AStarvingTownEndsOnTheGameOverPanelAndRestarts()
    {
        Click("Start", "CloseTutorial");
        Town.food = 1;
        // Building gathers no food, so food 1 goes to zero once the village has eaten.
        for (int i = 1; i <= 5; i++) Click("Family" + i, "Build");
        Click("End", "Next", "Next", "Next");
        // The fourth Next is still clickable and shows the starvation defeat text instead of
        // candidates.
        Assert.True(Host.Click("Next"));

        string defeat = "The stores are empty. The village starves.";
        Assert.Equal(defeat, Text("DefeatText"));
        Assert.True(Shows("DefeatText"));
        // The game over panel appears between 14.9 and 15.1 seconds after the defeat text.
        Engine.RunFrames(14.9f);
        Assert.False(Shows("GameOverPanel"));
        Engine.RunFrames(0.2f);
        Assert.True(Shows("GameOverPanel"));
        Assert.Equal(defeat, Text("GameOverText"));

        Click("Restart");
        Assert.True(Shows("TitlePanel"));
        // Restart returns to the title with the starting stats, and the food bar shows 55/100.
        Assert.Equal(new[] { 55, 60, 50, 55, 1000 }, new[] { Town.food, Town.shelter, Town.happiness, Town.secrecy, Town.population });
        Assert.Equal(0.55f, Find("Bar", "Food").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void ALowStatAtTheEndOfATurnShowsItsWarning()
    {
        PlayToSacrifice();
        Click("Sacrifice1");
        // With the other stats high, only secrecy 15 is low, so Continue must show the secrecy
        // warning.
        Town.food = Town.shelter = Town.happiness = 80;
        Town.secrecy = 15;
        Click("Continue");
        Assert.True(Shows("WarningPanel"));
        Assert.Equal("Outsiders are asking questions.", Text("WarningText"));
        Click("CloseWarning");
        Assert.False(Shows("WarningPanel"));
    }
}

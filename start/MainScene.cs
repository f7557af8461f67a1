using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene "main", built in code as its scene file would hold it: each object in order, its
/// components and serialized fields, the buttons' handlers and the animation states. Art is blank
/// placeholders with a name.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Builds in dependency order: anything a button handler or Assets.Set refers to is created
    /// before the call that uses it.
    /// </summary>
    public static void Build(string scene)
    {
        GeneralTextPool generalTextPool = Assets.Load<GeneralTextPool>("GeneralTextPool");
        TraitPool traitPool = Assets.Load<TraitPool>("TraitPool");
        List<FamilyDefaultData> families = Assets.Load<List<FamilyDefaultData>>("Families");
        // One snapshot object, handed both to the sacrifice results panel and to the game manager.
        AudioMixerSnapshot gameplaySnapshot = new AudioMixerSnapshot { name = "Gameplay" };

        // Created first: method groups such as gm.NextPhase bind to this instance when a button is
        // built, so it must exist before any of them.
        GameManager gm = New("GameManager", null).AddComponent<GameManager>();

        AudioPairManager actionAPM = Speaker("ActionAudio", Pair("GEM_SacrificeScreenStinger", 3f, 1), Pair("GEM_SacrificeChosen", 2f, 2));
        AudioPairManager animationAPM = Speaker("AnimationAudio");
        AudioPairManager resultsAPM = Speaker("ResultsAudio", Pair("GEM_ProgressBarUp", 1f, 2), Pair("GEM_ProgressBarDown", 1f, 2));
        // One single-clip pair per family, keyed and named by its stinger ID, so the clip prints
        // as the key (the scene test listens for GEM_AshdownStinger).
        AudioPairManager familyAPM = Speaker("FamilyAudio", families.Select(f => Pair(f.familyData.familyStingerID, 2f, 1)).ToArray());

        GameObject music = New("Music", null);
        MusicManager musicManager = music.AddComponent<MusicManager>();
        musicManager.source = music.AddComponent<AudioSource>();
        musicManager.stinger = Clip("TitleStinger", 20f);
        musicManager.loop = Clip("TitleLoop", 30f);

        GameObject mainLoop = New("MainLoop", null);
        AudioSource mainLoopSource = mainLoop.AddComponent<AudioSource>();
        // Silent and looping; MainLoopFader raises the volume later, and the audio tests set up
        // their source the same way.
        mainLoopSource.volume = 0f;
        mainLoopSource.loop = true;
        mainLoopSource.clip = Clip("MainLoop", 60f);
        // Added last: AddComponent on an active object wakes the component at once, so the source
        // is configured before it.
        mainLoop.AddComponent<MainLoopFader>();

        GameObject overlayCanvas = New("OverlayCanvas", null);

        GameObject statPanelObject = New("StatPanel", overlayCanvas);
        StatPanel statPanel = statPanelObject.AddComponent<StatPanel>();
        statPanel.seasonImage = Picture("Season", statPanelObject, null);
        statPanel.seasonSprites = Sprites("Spring", "Summer", "Autumn", "Winter");
        statPanel.populationText = Label("Population", statPanelObject, "");
        // This stat order matches the results icons and the order TownData.UpdateTownStat takes
        // its four changes in.
        foreach (string stat in new[] { "Food", "Shelter", "Happiness", "Secrecy" })
        {
            // The stat's own Image is its icon; the child Bar image fills to stat/100, so food 55
            // shows 0.55.
            GameObject barObject = Picture(stat, statPanelObject, stat).gameObject;
            StatBar bar = barObject.AddComponent<StatBar>();
            Assets.Set(bar, "icon", barObject.GetComponent<Image>(), "bar", Picture("Bar", barObject, "Bar"), "statName", Label("Name", barObject, stat));
            statPanel.bars.Add(bar);
        }
        TownDataEvent updateTownStat = new TownDataEvent();
        updateTownStat.AddListener(statPanel.UpdateStats);

        GameObject townPanelObject = New("TownPanel", overlayCanvas, false);
        TownPanel townPanel = townPanelObject.AddComponent<TownPanel>();
        for (int i = 1; i <= 5; i++)
        {
            // A for loop shares one variable across iterations; without this copy every handler
            // would pass 6.
            int familyID = i;
            GameObject buttonObject = Button("Family" + i, townPanelObject, () => gm.SelectFamily(familyID)).gameObject;
            FamilyButton familyButton = buttonObject.AddComponent<FamilyButton>();
            Image actionImage = Picture("Action", buttonObject, null);
            // The action and ready icons stay hidden until a task is chosen for this family.
            actionImage.enabled = false;
            FamilyActionIcon actionIcon = actionImage.gameObject.AddComponent<FamilyActionIcon>();
            // Named as the FamilyAction values; the scene test compares the shown sprite's name to
            // the action's name.
            actionIcon.foodSprite = new Sprite { name = "Forage" };
            actionIcon.buildSprite = new Sprite { name = "Build" };
            actionIcon.evangelizeSprite = new Sprite { name = "Evangelize" };
            Image readyImage = Picture("Ready", buttonObject, "Ready");
            readyImage.enabled = false;
            Assets.Set(familyButton, "familyName", Label("Name", buttonObject, ""), "familyActionIcon", actionIcon, "familyReadyIcon", readyImage);
            townPanel.familyButtons.Add(familyButton);
        }
        townPanel.endButton = Button("End", townPanelObject, gm.NextPhase);

        GameObject familyPanelObject = New("FamilyPanel", overlayCanvas, false);
        FamilyPanel familyPanel = familyPanelObject.AddComponent<FamilyPanel>();
        // The close state lasts 0.5 s and then calls OnCloseAnimationFinished.
        familyPanelObject.AddComponent<Animator>().AddState("Close", "Close", 0.5f, familyPanel.OnCloseAnimationFinished);
        Assets.Set(familyPanel, "generalTextPool", generalTextPool, "apm", familyAPM,
            "crestImage", Picture("Crest", familyPanelObject, null),
            "familyNameText", Label("FamilyName", familyPanelObject, ""),
            "portraitImage", Picture("Portrait", familyPanelObject, null),
            "leaderNameText", Label("Leader", familyPanelObject, ""),
            "specialtyLabel", Label("SpecialtyLabel", familyPanelObject, "Specialty:"),
            "specialtyImage", Picture("SpecialtyIcon", familyPanelObject, null),
            "specialtyText", Label("Specialty", familyPanelObject, ""),
            "actionNameText", Label("Action", familyPanelObject, ""),
            "dialogueText", Label("Dialogue", familyPanelObject, ""));
        // Listeners run in the order added, so End is re-checked after the family's task is set.
        Button("Forage", familyPanelObject, familyPanel.OnForageClick, townPanel.UpdateEndButton);
        Button("Build", familyPanelObject, familyPanel.OnBuildClick, townPanel.UpdateEndButton);
        Button("Evangelize", familyPanelObject, familyPanel.OnEvangelizeClick, townPanel.UpdateEndButton);

        GameObject resultsPanelObject = New("ResultsPanel", overlayCanvas, false);
        ResultsPanel resultsPanel = resultsPanelObject.AddComponent<ResultsPanel>();
        resultsPanel.iconImage = Picture("ResultsIcon", resultsPanelObject, null);
        resultsPanel.iconSprites = Sprites("Food", "Shelter", "Happiness", "Secrecy");
        resultsPanel.bar = Picture("ResultsBar", resultsPanelObject, "Bar");
        resultsPanel.resultsText = Label("ResultsText", resultsPanelObject, "");
        resultsPanel.generalTextPool = generalTextPool;
        resultsPanel.apm = resultsAPM;
        resultsPanel.gm = gm;
        Button("Next", resultsPanelObject, resultsPanel.OnNextButtonClick);

        GameObject sacrificePanelObject = New("SacrificePanel", overlayCanvas, false);
        List<SacrificeButton> sacrificeButtons = new List<SacrificeButton>();
        for (int i = 1; i <= 5; i++)
        {
            // Same per-iteration copy as for the family buttons.
            int sacrificeID = i;
            Button button = Button("Sacrifice" + i, sacrificePanelObject);
            SacrificeButton sacrificeButton = button.gameObject.AddComponent<SacrificeButton>();
            button.gameObject.AddComponent<Animator>().AddState("Release", "Release", 0.5f);
            // The button's own OnClick runs before the game hears of the choice.
            button.onClick.AddListener(sacrificeButton.OnClick);
            button.onClick.AddListener(() => gm.SelectSacrifice(sacrificeID));
            Assets.Set(sacrificeButton, "portrait", Picture("Portrait", button.gameObject, null),
                "nameText", Label("Name", button.gameObject, ""), "descText", Label("Desc", button.gameObject, ""));
            sacrificeButtons.Add(sacrificeButton);
        }
        SacrificePanel sacrificePanel = sacrificePanelObject.AddComponent<SacrificePanel>();
        Assets.Set(sacrificePanel, "sacrificeButtons", sacrificeButtons);

        GameObject warningPanelObject = New("WarningPanel", overlayCanvas, false);
        WarningPanel warningPanel = warningPanelObject.AddComponent<WarningPanel>();
        warningPanel.text = Label("WarningText", warningPanelObject, "");
        Button("CloseWarning", warningPanelObject, warningPanel.CloseButton);

        GameObject titlePanel = New("TitlePanel", overlayCanvas);
        titlePanel.AddComponent<Animator>().AddState("Exit", "Exit", 1f);
        Label("Title", titlePanel, "The Village of Five Families");
        Button("Start", titlePanel, gm.StartGame);
        Button("Credits", titlePanel, gm.ShowCredits);

        // The credits panel is itself a label, hidden at start.
        GameObject creditsPanel = Label("CreditsPanel", overlayCanvas, "Made by the village's developers.", false).gameObject;
        Button("CloseCredits", creditsPanel, gm.CloseCredits);

        GameObject tutorialPanel = Label("TutorialPanel", overlayCanvas,
            "Each turn, click each family (Family1 to Family5) and give it a task: Forage, Build or Evangelize.\n"
            + "When all five have one, click End, and Next through the results.\n"
            + "Then choose one villager to sacrifice (Sacrifice1 to Sacrifice5), and Continue.\n"
            + "Keep food, shelter, happiness and secrecy above 0, and the village lives.", false).gameObject;
        // Closing the tutorial only hides it; the game manager is not told.
        Button("CloseTutorial", tutorialPanel, () => tutorialPanel.SetActive(false));

        GameObject fadePanel = New("FadePanel", overlayCanvas);
        fadePanel.AddComponent<Animator>().AddState("Fade", "Fade", 2f);

        // Hidden at start and kept outside OverlayCanvas, like the sacrifice results and game-over
        // objects.
        Animator sacrificeAnimation = Picture("SacrificeAnimation", null, "SacrificeScene", false).gameObject.AddComponent<Animator>();
        sacrificeAnimation.AddState("Play", "SacrificeScene", 3f);

        GameObject sacrificeResultsObject = New("SacrificeResultsPanel", null, false);
        SacrificeResultsPanel sacrificeResultsPanel = sacrificeResultsObject.AddComponent<SacrificeResultsPanel>();
        sacrificeResultsPanel.gameplaySnapshot = gameplaySnapshot;
        Assets.Set(sacrificeResultsPanel, "generalTextPool", generalTextPool, "sacrificeAnim", sacrificeAnimation, "overlayCanvas", overlayCanvas,
            "image", Picture("SacrificeResultsImage", sacrificeResultsObject, "Altar"), "text", Label("SacrificeResultsText", sacrificeResultsObject, ""));
        Button("Continue", sacrificeResultsObject, gm.NextPhase);

        GameObject gameOverAnimation = New("GameOverAnimation", null, false);
        Text defeatText = Label("DefeatText", gameOverAnimation, "");

        GameObject gameOverPanelObject = New("GameOverPanel", null, false);
        GameOverPanel gameOverPanel = gameOverPanelObject.AddComponent<GameOverPanel>();
        gameOverPanel.text = Label("GameOverText", gameOverPanelObject, "");
        Button("Restart", gameOverPanelObject, gm.RestartGame);

        // Starting town; a restart gives back these same values, as the scene test checks.
        Assets.Set(gm, "titlePanel", titlePanel, "fadePanel", fadePanel, "townPanel", townPanel, "tutorialPanel", tutorialPanel,
            "town", new TownData { food = 55, shelter = 60, happiness = 50, secrecy = 55, population = 1000, season = Season.Spring },
            "sacrificePanel", sacrificePanel, "resultsPanel", resultsPanel, "sacrificeResultsPanel", sacrificeResultsPanel,
            "warningPanel", warningPanel, "gameOverPanel", gameOverPanel, "overlayCanvas", overlayCanvas, "gameOverAnimation", gameOverAnimation,
            "townDecayData", new TownDecayData(), "generalTextPool", generalTextPool, "familyDefaultDataList", families,
            "femaleSprites", Sprites("Woman1", "Woman2", "Woman3"), "maleSprites", Sprites("Man1", "Man2", "Man3"),
            "UpdateTownStat", updateTownStat, "familyPanel", familyPanel, "actionAPM", actionAPM, "animationAPM", animationAPM,
            "gameplaySnapshot", gameplaySnapshot, "animationSnapshot", new AudioMixerSnapshot { name = "Animation" },
            "endgameSnapshot", new AudioMixerSnapshot { name = "Endgame" }, "defeatText", defeatText, "traitPool", traitPool,
            "creditsPanel", creditsPanel);
    }

    /// <summary>
    /// Parents before SetActive, so activeInHierarchy already counts the parent; an object made
    /// inactive here wakes no component added to it until shown.
    /// </summary>
    private static GameObject New(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Without a parent the object stays among the roots its constructor added it to.
        if (parent != null) go.parent = parent;
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = New(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        Image image = New(name, parent, active).AddComponent<Image>();
        // A null name gives no sprite; otherwise a blank sprite carrying that name.
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        return image;
    }

    /// <summary>
    /// Always active; the calls become click listeners in the order given.
    /// </summary>
    private static Button Button(string name, GameObject parent, params UnityAction[] calls)
    {
        Button button = New(name, parent).AddComponent<Button>();
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    private static List<Sprite> Sprites(params string[] names)
    {
        return names.Select(n => new Sprite { name = n }).ToList();
    }

    private static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    private static AudioPair Pair(string key, float length, int clips)
    {
        AudioPair pair = new AudioPair { key = key };
        // A lone clip takes the key as its name, more are numbered: Pair("GEM_SacrificeChosen",
        // 2f, 2) gives GEM_SacrificeChosen1 and GEM_SacrificeChosen2, each 2 s long.
        for (int i = 1; i <= clips; i++) pair.clips.Add(Clip(clips == 1 ? key : key + i, length));
        return pair;
    }

    private static AudioPairManager Speaker(string name, params AudioPair[] pairs)
    {
        GameObject go = New(name, null);
        // The source goes on before the manager, since on this active object the manager wakes as
        // it is added.
        go.AddComponent<AudioSource>();
        AudioPairManager apm = go.AddComponent<AudioPairManager>();
        apm.audioPairs.AddRange(pairs);
        return apm;
    }
}

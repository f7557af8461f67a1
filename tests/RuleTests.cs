/*
 * Checks the game rules outside any scene: how town stats change and decide survival, how a
 * sacrifice's traits are drawn and combined, and how dialogue is chosen by happiness and
 * devastation. The assembly attribute makes every test class run one at a time, so the shared
 * Engine state and the Console.Out swap in other classes never overlap.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void TownStatsAddInOrderClampAtOneHundredOnlyAndFailAtZero()
    {
        TownData town = new TownData { food = 50, shelter = 50, happiness = 50, secrecy = 50 };
        // The values apply in order to food, shelter, happiness and secrecy: 50+60 is capped at
        // 100, but 50-70 stays at -20, because only the top is clamped.
        town.UpdateTownStat(new[] { 60, -10, 5, -70 });
        Assert.Equal(new[] { 100, 40, 55, -20 }, new[] { town.food, town.shelter, town.happiness, town.secrecy });
        Assert.False(town.IsSurviving);

        // With every other field at 1, any single one of these five fields at zero is enough to
        // end survival.
        foreach (string stat in new[] { "food", "shelter", "happiness", "secrecy", "population" })
        {
            TownData alive = new TownData { food = 1, shelter = 1, happiness = 1, secrecy = 1, population = 1 };
            Assert.True(alive.IsSurviving);
            typeof(TownData).GetField(stat).SetValue(alive, 0);
            Assert.False(alive.IsSurviving, stat);
        }
    }

    [Fact]
    public void SacrificeTakesACompatiblePositiveFirstAndSumsTheTraits()
    {
        TraitData negative = new TraitData { name = "Frail", familyHappiness = -2, familyProductivity = 0.6f, townfood = 3, townShelter = 1, townHappiness = 2, townSecrecy = 1 };
        TraitData incompatible = new TraitData { name = "Strong", incompatibleTraits = new List<string> { "Frail" } };
        TraitData positive = new TraitData { name = "Devout", familyHappiness = -5, familyProductivity = 1f, townfood = 2, townShelter = -4, townHappiness = 8, townSecrecy = 5, townPopulation = -2 };
        TraitPool pool = new TraitPool();
        // Strong lists Frail as incompatible, and Frail is the only negative trait. For all thirty
        // draws to give Devout then Frail, the positive pick must skip Strong.
        pool.positiveTraits.AddRange(new[] { incompatible, positive });
        pool.negativeTraits.Add(negative);

        for (int i = 0; i < 30; i++)
        {
            SacrificeData sd = new SacrificeData("Ada", null, null, pool);
            Assert.Equal(new[] { positive, negative }, sd.traits);
            // The family happiness values add up: -2 + -5 = -7.
            Assert.Equal(-7, sd.familyHappiness);
            Assert.Equal(0.72f, sd.familyProductivity, 4);
            // The order matches UpdateTownStat: food 3+2 = 5 and shelter 1-4 = -3.
            Assert.Equal(new[] { 5, -3, 2, 3 }, sd.GetTownChangeValues());
            Assert.Equal(-3, sd.populationChange);
        }
    }

    [Fact]
    public void DialogueFollowsTheHappinessBandsAndDevastation()
    {
        GeneralTextPool pool = new GeneralTextPool();
        // The FamilyData is created without running its constructor; only the dialogue lists and
        // the fields set below are filled in.
        FamilyData family = (FamilyData)RuntimeHelpers.GetUninitializedObject(typeof(FamilyData));
        foreach (string band in new[] { "affectedHigh", "affectedMedium", "affectedLow", "unaffectedHigh", "unaffectedMedium", "unaffectedLow" })
        {
            List<TextNode> nodes = new List<TextNode> { new TextNode { main = band } };
            typeof(GeneralTextPool).GetField(band).SetValue(pool, nodes);
            // The pool and the family share the same list and node for each band.
            typeof(FamilyData).GetField(band).SetValue(family, nodes);
        }
        // Because the node is shared, the suffix appears in the pool's line as well as the
        // family's, as the cases expect.
        family.unaffectedMedium[0].randomSuffix.Add("still");

        // The cases put the band edges here: 76 is high, 36 to 75 is medium and 35 is low, and
        // devastation switches to the affected lists.
        var cases = new (int happiness, bool devastated, string line)[]
        {
            (76, false, "unaffectedHigh"), (75, false, "unaffectedMedium still"), (36, false, "unaffectedMedium still"), (35, false, "unaffectedLow"),
            (76, true, "affectedHigh"), (75, true, "affectedMedium"), (35, true, "affectedLow"),
        };
        foreach (var c in cases)
        {
            family.happiness = c.happiness;
            family.isDevastated = c.devastated;
            Assert.Equal(c.line, pool.GetDialogue(family));
            string line = "";
            // family.GetDialogue can return an empty string, so it is retried up to 500 times
            // until it returns a line.
            for (int i = 0; i < 500 && line == ""; i++) line = family.GetDialogue();
            Assert.Equal(c.line, line);
        }
    }
}

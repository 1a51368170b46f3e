// JOBS 15: every term the code asks ScriptLocalization for has a text in the shipped terms table -
// the fixed terms written in the sources, and each creature's name, title and tutorial.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Joining the GameState collection makes xUnit run this test one at a time with the other tests in
/// that collection, not alongside them.
/// </summary>
[Collection(GameState.Name)]
public class TermsTests
{
    [Fact]
    public void EveryTermTheCodeAsksForHasAText()
    {
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Comment lines and lines without a tab are skipped. The key is the text before the first
        // tab and the value is the text up to the next tab, so "UI/Exit\tExit" maps UI/Exit to
        // Exit. A repeated key makes ToDictionary throw.
        var terms = File.ReadAllLines(Path.Combine(resources, "Terms.txt"))
            .Where(l => !l.StartsWith("#") && l.Contains('\t'))
            .ToDictionary(l => l.Split('\t')[0], l => l.Split('\t')[1]);

        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "001_MixyCreeps", "src"))) root = Path.GetDirectoryName(root);
        // Only calls with a literal string argument are collected, and repeats stay in the list.
        var asked = Directory.GetFiles(Path.Combine(root, "001_MixyCreeps", "src"), "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), "ScriptLocalization\\.Get\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
            .ToList();
        using JsonDocument rules = JsonDocument.Parse(File.ReadAllText(Path.Combine(resources, "MixingRules.json")));
        foreach (JsonElement creature in rules.RootElement.GetProperty("creatures").EnumerateArray())
        {
            string id = creature.GetProperty("id").GetString();
            // A creature with id "x" adds Characters/x_name, Characters/x_title and
            // CharacterTutorial/x.
            asked.AddRange(new[] { "Characters/" + id + "_name", "Characters/" + id + "_title", "CharacterTutorial/" + id });
        }

        // Proves the regex matched something, so an empty list cannot pass the check below.
        Assert.Contains("UI/Exit", asked);
        // A term missing from the table yields null, which fails just like a blank text. The term
        // is passed as the failure message.
        Assert.All(asked, term => Assert.False(string.IsNullOrWhiteSpace(terms.GetValueOrDefault(term)), term));
    }
}

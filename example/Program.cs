// The example: calls the utilities on a few inputs of its own, then does the host's part for
// FENMERO.UI.View on the engine's stand-in (stubs/UnityEngine): it builds view prefabs, places them
// where Resources.Load finds them and drives the View API, printing which views are shown.
using System;
using System.Collections.Generic;
using System.Linq;
using FENMERO.UI;
using FENMERO.Utilities.Optimization;
using UnityEngine;
using UnityEngine.UI;

// A two-slot buffer is enough for the first Split, since dropping the empty piece leaves just
// "red" and "green", but it is too small for the four pieces of the SafeSplit below.
var splitter = new StringSplitter(2);
int count = splitter.Split("red,,green", ',', StringSplitOptions.RemoveEmptyEntries);
// Results can hold more slots than this call filled, so only the first count entries are printed.
Console.WriteLine($"Split \"red,,green\" on ',' dropping empties: {string.Join(" | ", splitter.Results.Take(count))}");
// SafeSplit grows the buffer when four pieces don't fit in two slots, and the printed length shows
// its new size.
count = splitter.SafeSplit("a::b::c::d", "::");
Console.WriteLine($"SafeSplit \"a::b::c::d\" on \"::\": {string.Join(" | ", splitter.Results.Take(count))} (buffer now {splitter.Results.Length})");

var commands = new List<string> { "load game", "save game", "settings", "quit" };
// GetNearestMatch returns an index, not a string. An empty list also gives 0, so indexing like
// this needs at least one entry.
Console.WriteLine($"Nearest match to \"sett\": {commands[commands.GetNearestMatch("sett")]}");
Console.WriteLine($"Levenshtein distance kitten/sitting: {ListExtensions.CalcLevenshteinDistance("kitten", "sitting")}");
// Both calls return the same string instance, so ReferenceEquals prints true.
Console.WriteLine($"1234567.ToStringNonAlloc(): {1234567.ToStringNonAlloc()}, one shared string: {ReferenceEquals(1234567.ToStringNonAlloc(), 1234567.ToStringNonAlloc())}");

// Comparers.String compares case-sensitively, so "Bob" would not find this entry.
var scores = new Dictionary<string, int>(Comparers.String) { ["ada"] = 3, ["bob"] = 5 };
Console.WriteLine($"Comparers.String-keyed lookup of \"bob\": {scores["bob"]}");

Console.WriteLine();
Console.WriteLine("Views (MainMenu and Settings on layer 0, Tooltip on layer 1):");
// The handlers are subscribed before any Show, so every display and hide in the steps below is
// printed.
View.OnViewDisplayed += view => Console.WriteLine($"  OnViewDisplayed: {view.GetType().Name}");
View.OnViewHidden += view => Console.WriteLine($"  OnViewHidden: {view.GetType().Name}");
// Each prefab is placed at "UIViews/<type name>", the path View.Show loads from, with the layer it
// is given here.
PlacePrefab<MainMenu>(0);
PlacePrefab<Settings>(0);
PlacePrefab<Tooltip>(1);

Step("View.Show<MainMenu>()", () => View.Show<MainMenu>());
Step("View.Show<Settings>()", () => View.Show<Settings>());
Step("View.Show<Tooltip>()", () => View.Show<Tooltip>());
Step("View.Find<Tooltip>().HideView()", () => View.Find<Tooltip>().HideView());
// Loading the MainMenu prefab from the Settings view shows MainMenu and switches Settings off.
Step("settings.LoadView(MainMenu prefab)", () => View.Find<Settings>().LoadView(View.LoadViewPrefab(typeof(MainMenu))));
Step("View.Show(settings)", () => View.Show(View.Find<Settings>()));
// Destroy marks the object destroyed, so it compares equal to null, and Find no longer returns it.
Step("Object.Destroy(settings.gameObject)", () => UnityEngine.Object.Destroy(View.Find<Settings>().gameObject));
Step("View.Show<Settings>() again", () => View.Show<Settings>());

static void PlacePrefab<T>(int layer) where T : View
{
    var prefab = new GameObject(typeof(T).Name);
    prefab.AddComponent<T>().layer = layer;
    Resources.Place($"UIViews/{typeof(T).Name}", prefab);
}

static void Step(string call, Action action)
{
    Console.WriteLine(call);
    action();
    // Find gives null for a view that was never shown or was destroyed, and those are skipped.
    Console.WriteLine("  " + string.Join(", ", new View[] { View.Find<MainMenu>(), View.Find<Settings>(), View.Find<Tooltip>() }
        .Where(view => view != null)
        .Select(view => $"{view.name} {(IsShown(view) ? "shown" : "hidden")}")));
}

// With no canvases or raycasters, All is true, so the result rests on view.enabled alone.
// GetComponentsInChildren clears each list before filling it.
static bool IsShown(View view)
{
    var canvases = new List<Canvas>();
    var raycasters = new List<GraphicRaycaster>();
    view.GetComponentsInChildren(true, canvases);
    view.GetComponentsInChildren(true, raycasters);
    return view.enabled && canvases.All(c => c.enabled) && raycasters.All(r => r.enabled);
}

/// <summary>
/// Find matches only the exact type, so each view needs its own class.
/// </summary>
class MainMenu : View { }
class Settings : View { }
class Tooltip : View { }

/*
 * Drives View's static API on prefabs that each test placed. The constructor places prefabs with
 * their layer and hidesOthers flag and subscribes handlers that log each event with the view's
 * on/off state at that moment. Dispose unsubscribes them and destroys every view Find still
 * returns, so the next test starts from an empty registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENMERO.UI;
using UnityEngine;
using UnityEngine.UI;

// View keeps static state, so its tests share this class, and each test destroys the views it made.
public class ViewTests : IDisposable
{
    class MainMenu : View { }
    /// <summary>
    /// SpecialMenu derives from MainMenu so the tests can check that Find does not match
    /// subclasses.
    /// </summary>
    class SpecialMenu : MainMenu { }
    class Settings : View { }
    class Popup : View { }
    class Tooltip : View { }
    /// <summary>
    /// No prefab is placed for Missing.
    /// </summary>
    class Missing : View { }

    readonly List<string> events = new List<string>();

    public ViewTests()
    {
        // MainMenu's prefab has a nested child with its own canvas and raycaster.
        GameObject menu = PlacePrefab<MainMenu>(0, true);
        var panel = new GameObject("Panel");
        panel.AddComponent<Canvas>();
        panel.AddComponent<GraphicRaycaster>();
        panel.transform.parent = menu.transform;

        PlacePrefab<SpecialMenu>(0, true);
        PlacePrefab<Settings>(0, true);
        PlacePrefab<Popup>(0, false);
        PlacePrefab<Tooltip>(1, true);
        View.OnViewDisplayed += Displayed;
        View.OnViewHidden += Hidden;
    }

    public void Dispose()
    {
        View.OnViewDisplayed -= Displayed;
        View.OnViewHidden -= Hidden;
        foreach (View view in new View[] { View.Find<MainMenu>(), View.Find<SpecialMenu>(), View.Find<Settings>(), View.Find<Popup>(), View.Find<Tooltip>() })
            if (view != null)
                UnityEngine.Object.Destroy(view.gameObject);
    }

    /// <summary>
    /// The on/off state is logged when the event fires, which lets tests see whether it fires
    /// before or after the switch.
    /// </summary>
    void Displayed(View view) => events.Add($"displayed {view.GetType().Name} {(IsShown(view) ? "on" : "off")}");
    void Hidden(View view) => events.Add($"hidden {view.GetType().Name} {(IsShown(view) ? "on" : "off")}");

    /// <summary>
    /// The GameObject is returned so the constructor can attach a child to MainMenu's prefab.
    /// </summary>
    static GameObject PlacePrefab<T>(int layer, bool hidesOthers) where T : View
    {
        var prefab = new GameObject(typeof(T).Name);
        T view = prefab.AddComponent<T>();
        view.layer = layer;
        view.hidesOthers = hidesOthers;
        Resources.Place($"UIViews/{typeof(T).Name}", prefab);
        return prefab;
    }

    /// <summary>
    /// A view with no canvases or raycasters counts as shown once it is enabled.
    /// </summary>
    static bool IsShown(View view) => view.enabled && Switches(view).All(s => s.enabled);

    /// <summary>
    /// Canvas and GraphicRaycaster are both Behaviour, so one list can hold both kinds of switch.
    /// </summary>
    static List<Behaviour> Switches(View view)
    {
        var canvases = new List<Canvas>();
        var raycasters = new List<GraphicRaycaster>();
        view.GetComponentsInChildren(true, canvases);
        view.GetComponentsInChildren(true, raycasters);
        return canvases.Concat<Behaviour>(raycasters).ToList();
    }

    [Fact]
    public void ShowLoadsThePrefabUnderOneParentThenReusesTheLiveView()
    {
        MainMenu menu = View.Show<MainMenu>();

        Assert.NotSame(View.LoadViewPrefab(typeof(MainMenu)), menu);
        Assert.True(IsShown(menu));
        // Four switches means the view's own Canvas and GraphicRaycaster plus the two on the
        // nested Panel, all copied from the prefab.
        Assert.Equal(4, Switches(menu).Count);
        Assert.Equal("UIViews", menu.transform.parent.name);
        Assert.Same(menu, View.Show<MainMenu>());
        // Tooltip sits on layer 1, yet it still shares MainMenu's parent.
        Assert.Same(menu.transform.parent, View.Show<Tooltip>().transform.parent);
    }

    [Fact]
    public void ShowOfAMissingPrefabThrows()
    {
        // No prefab was placed at Missing's path, so Show throws.
        Assert.Throws<ArgumentException>(() => View.Show<Missing>());
    }

    [Fact]
    public void ShowByInstanceUsesTheInstancesType()
    {
        View settingsPrefab = View.LoadViewPrefab(typeof(Settings));
        View settings = View.Show(settingsPrefab);
        Assert.IsType<Settings>(settings);
        Assert.NotSame(settingsPrefab, settings);
        // Showing the prefab again returns the live instance instead of making a new one.
        Assert.Same(settings, View.Show(settingsPrefab));

        settings.LoadView(View.LoadViewPrefab(typeof(MainMenu)));
        Assert.True(IsShown(View.Find<MainMenu>()));
        Assert.False(IsShown(settings));
    }

    [Fact]
    public void ShowViewHidesTheOthersOnItsLayerBeforeSwitchingItselfOn()
    {
        MainMenu menu = View.Show<MainMenu>();
        Tooltip tooltip = View.Show<Tooltip>();
        Settings settings = View.Show<Settings>();
        // Clearing the log keeps only the events caused by the next Show.
        events.Clear();

        View.Show<MainMenu>();

        // Settings is hidden while still on, and MainMenu is displayed while still off, so the
        // event comes before the switches turn on.
        Assert.Equal(new[] { "hidden Settings on", "displayed MainMenu off" }, events);
        Assert.True(IsShown(menu));
        Assert.False(IsShown(settings));
        // Tooltip is on layer 1, so hiding layer 0 leaves it shown.
        Assert.True(IsShown(tooltip));
    }

    [Fact]
    public void ViewWithoutHidesOthersLeavesTheRestShown()
    {
        MainMenu menu = View.Show<MainMenu>();
        // Popup's prefab has hidesOthers false, so MainMenu stays shown.
        Popup popup = View.Show<Popup>();

        Assert.True(IsShown(menu));
        Assert.True(IsShown(popup));
    }

    [Fact]
    public void HideViewRaisesTheEventThenSwitchesEverythingOff()
    {
        MainMenu menu = View.Show<MainMenu>();
        events.Clear();

        menu.HideView();

        // The event fires while MainMenu is still on.
        Assert.Equal(new[] { "hidden MainMenu on" }, events);
        Assert.False(menu.enabled);
        Assert.All(Switches(menu), s => Assert.False(s.enabled));
        // The hidden view stays registered and Find still returns it.
        Assert.Same(menu, View.Find<MainMenu>());
    }

    [Fact]
    public void FindTakesOnlyTheExactType()
    {
        Assert.Null(View.Find<MainMenu>());
        SpecialMenu special = View.Show<SpecialMenu>();

        Assert.Same(special, View.Find<SpecialMenu>());
        // A live SpecialMenu is not returned for MainMenu, because Find needs the exact type.
        Assert.Null(View.Find<MainMenu>());
        Assert.IsType<MainMenu>(View.Show<MainMenu>());
    }

    [Fact]
    public void DestroyedViewsLeaveTheRegistry()
    {
        MainMenu menu = View.Show<MainMenu>();
        // Destroy marks the object destroyed, so it compares equal to null.
        UnityEngine.Object.Destroy(menu.gameObject);

        Assert.Null(View.Find<MainMenu>());
        MainMenu again = View.Show<MainMenu>();
        Assert.NotSame(menu, again);

        // Destroying the shared parent takes every view with it, and the next view gets a new parent.
        Transform parent = again.transform.parent;
        View.Show<Tooltip>();
        // Destroying the parent also marks its children destroyed.
        UnityEngine.Object.Destroy(parent.gameObject);
        Assert.Null(View.Find<MainMenu>());
        Assert.Null(View.Find<Tooltip>());
        Assert.NotSame(parent, View.Show<Tooltip>().transform.parent);
    }
}

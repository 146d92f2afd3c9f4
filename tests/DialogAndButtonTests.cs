/*
 * Covers UI behaviour. A dialog opens and closes through its Animator and events. A tab manager
 * slides blocks in unscaled time. Buttons and keys raise down and up events, and fullscreen touch
 * buttons split the screen into left and right. A TV menu plays greetings and monologues chosen by
 * stored counts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class DialogAndButtonTests : GameTest
{
    [Fact]
    public void DialogOpensAndClosesWithItsTriggersAndEvents()
    {
        int opened = 0, closed = 0;
        var dialog = Make<Dialog>(d =>
        {
            d.onOpen = new UnityEvent();
            d.onClose = new UnityEvent();
            d.onOpen.AddListener(() => opened++);
            d.onClose.AddListener(() => closed++);
        });
        var animator = dialog.GetComponent<Animator>();
        dialog.gameObject.SetActive(false);

        dialog.Open();
        Assert.True(dialog.gameObject.activeSelf);
        // The first Open only activates the hidden dialog. The "open" trigger is set only when
        // Open is called on an active dialog.
        Assert.False(animator.GetBool("open"));
        dialog.Open();
        Assert.True(animator.GetBool("open"));
        dialog.Close();
        dialog.Close();
        // Each Open raises onOpen, while a second Close raises nothing more.
        Assert.Equal((2, 1), (opened, closed));
        Assert.True(animator.GetBool("close"));
        Assert.False(animator.GetBool("open"));
    }

    [Fact]
    public void TabManagerSelectsATabAndSlidesTheBlocks()
    {
        int[] selectedAnims = new int[3], idleAnims = new int[3];
        var tabs = Make<TabManager>(t =>
        {
            t.tabs = new Button[3];
            t.onTabSelecteds = new AnimateObjects[3];
            t.onTabIdles = new AnimateObjects[3];
            t.blocks = new RectTransform[3];
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                t.tabs[i] = Make<Button>();
                t.onTabSelecteds[i] = Make<AnimateObjects>(a => a.todo.AddListener(() => selectedAnims[n]++));
                t.onTabIdles[i] = Make<AnimateObjects>(a => a.todo.AddListener(() => idleAnims[n]++));
                t.blocks[i] = Make<RectTransform>(r => r.sizeDelta = new Vector2(100, 50));
                t.blocks[i].gameObject.SetActive(false);
            }
        });
        Frames(1);
        Assert.True(tabs.blocks[0].gameObject.activeSelf);
        // At start the first tab is selected and its block shown.
        Assert.Equal(new[] { 1, 0, 0 }, selectedAnims);

        // With time stopped, the slide still completes, so it must run on unscaled time.
        Time.timeScale = 0f;
        tabs.tabs[2].OnPointerClick(null);
        Assert.Equal(2, tabs.selected);
        // A tab to the right of the current one starts a full block width (100) to the right.
        Assert.Equal(100f, tabs.blocks[2].anchoredPosition.x);
        Frames(70);
        // Over the frames, the old block slides out to -100 and the new one settles at 0.
        Assert.Equal(-100f, tabs.blocks[0].anchoredPosition.x, 3);
        Assert.Equal(0f, tabs.blocks[2].anchoredPosition.x, 3);
        Assert.Equal(new[] { 1, 0, 1 }, selectedAnims);
        // The test expects every tab's idle animation to have run twice by now.
        Assert.Equal(new[] { 2, 2, 2 }, idleAnims);

        tabs.tabs[1].OnPointerClick(null);
        // A tab to the left of the current one enters from -100, and the leaving block heads to
        // +100.
        Assert.Equal(-100f, tabs.blocks[1].anchoredPosition.x);
        Frames(70);
        Assert.Equal(100f, tabs.blocks[2].anchoredPosition.x, 3);
        Assert.Equal(0f, tabs.blocks[1].anchoredPosition.x, 3);
    }

    [Fact]
    public void ButtonsAndKeysRaiseDownAndUp()
    {
        var log = "";
        var button = Make<AdvancedButton>(b =>
        {
            b.onDown = new Button.ButtonClickedEvent();
            b.onUp = new Button.ButtonClickedEvent();
            b.onDown.AddListener(() => log += "D");
            b.onUp.AddListener(() => log += "U");
            b.onClick.AddListener(() => log += "C");
            b.gameObject.AddComponent<OnKeyDown>().key = KeyCode.Space;
            b.gameObject.AddComponent<OnKeyUp>().key = KeyCode.Space;
        });
        button.OnPointerDown(null);
        button.OnPointerUp(null);
        button.OnPointerClick(null);
        Host.SetKey(KeyCode.Space, true);
        Frames(2);
        Host.SetKey(KeyCode.Space, false);
        Frames(2);
        // The pointer gives down, up and click. Space held, then released, adds one more down and
        // up through the key components.
        Assert.Equal("DUCDU", log);
        // A click also writes an analytics event naming the scene and object.
        Assert.Contains("[Firebase] LogEvent click level=Scene game_object=AdvancedButton", output.ToString());
        button.interactable = false;
        // A click on a button that is not interactable raises nothing.
        button.OnPointerClick(null);
        Assert.Equal("DUCDU", log);

        log = "";
        TouchKitButton Side<T>(string name) where T : TouchKitButton => Make<T>(t =>
        {
            t.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            t.onDown = new UnityEvent();
            t.onUp = new UnityEvent();
            t.onDown.AddListener(() => log += name + "D");
            t.onUp.AddListener(() => log += name + "U");
        });
        Side<LeftFullscreenButton>("L");
        Side<RightFullscreenButton>("R");
        Frames(1);
        // A touch at x 100 presses the left button and releasing it lets go. A touch at x 1800
        // presses the right one.
        Host.SetTouch(new Vector2(100, 500));
        Frames(1);
        Host.SetTouch(null);
        Frames(1);
        Host.SetTouch(new Vector2(1800, 500));
        Frames(1);
        // Moving the touch from the right side to the left releases the right button without
        // pressing the left, since the log ends with RU.
        Host.SetTouch(new Vector2(100, 500));
        Frames(1);
        Assert.Equal("LDLURDRU", log);
    }

    [Fact]
    public void PlanetMenuTVPlaysGreetingAndMonologuesByStoredCounts()
    {
        PlanetMenuTVActor Tv() => Make<PlanetMenuTVActor>(t =>
        {
            t.tv = Make<Button>();
            t.moon = Make<Button>();
            t.gramophone = Make<Button>();
            t.flowetPot = Make<Button>();
        });
        var first = Tv();
        var animator = first.GetComponent<Animator>();
        // The greeting index comes from a stored count, starting at 0.
        Assert.True(animator.GetBool("Start greatings 0"));
        first.tv.OnPointerClick(null);
        Assert.True(animator.GetBool("Screen monologue 0"));
        first.gameObject.SetActive(false);
        first.moon.OnPointerClick(null);
        // An inactive TV does not react to clicks.
        Assert.False(animator.GetBool("Monologue moon"));

        var second = Tv().GetComponent<Animator>();
        Assert.True(second.GetBool("Start greatings 1"));
        Assert.False(second.GetBool("Start greatings 0"));
        var tv = second.GetComponent<PlanetMenuTVActor>();
        tv.tv.OnPointerClick(null);
        // On the second visit, the TV's first click does not play monologue 1. It plays once the
        // gramophone has been clicked.
        Assert.False(second.GetBool("Screen monologue 1"));
        tv.gramophone.OnPointerClick(null);
        tv.tv.OnPointerClick(null);
        Assert.True(second.GetBool("Monologue gramophone"));
        Assert.True(second.GetBool("Screen monologue 1"));
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AnimationTests : GameTest
{
    readonly Dictionary<string, int> fired = new Dictionary<string, int>();

    /// <summary>
    /// The entry is set to 0 before the listener is added, so the final dictionary comparison also
    /// covers triggers that never fire, such as "normal".
    /// </summary>
    T Counted<T>(string name, System.Action<T> setup = null, Transform parent = null) where T : AnimateObjects => Make<T>(a =>
    {
        fired[name] = 0;
        a.todo.AddListener(() => fired[name]++);
        setup?.Invoke(a);
    }, parent);

    [Fact]
    public void EachTriggerFiresOnItsCondition()
    {
        var other = Make<Collider2D>();
        // Mask 1 << 8 selects layer 8 only: the first enter, from layer 0, is ignored, and the
        // enter and collision after the move to layer 8 both count, giving 2.
        var byLayer = Counted<AnimationTrigger>("layer", t => t.mask = 1 << 8);
        byLayer.SendMessage("OnTriggerEnter2D", other);
        other.gameObject.layer = 8;
        byLayer.SendMessage("OnTriggerEnter2D", other);
        byLayer.SendMessage("OnCollisionEnter2D", new Collision2D { collider = other });

        HingeJoint2D joint = null;
        // The joint is made under the trigger's own object, and the break message goes to the
        // joint.
        Counted<OnJoint2DBreak>("joint", t => joint = Make<HingeJoint2D>(null, t.transform));
        joint.SendMessage("OnJointBreak2D", joint);

        var soul = Make<Collider2D>();
        soul.tag = "Soul";
        var catcher = Make<SoulCatcher>(c =>
        {
            c.gameObject.AddComponent<CollisionDetector>();
            c.gameObject.AddComponent<DiedEvent>().enabled = false;
        });
        var holder = new GameObject("souls");
        holder.SetActive(false);
        // The saver lists two souls, both under an inactive holder.
        Make<ProgressSaver>(p => { p.characters = new[] { catcher.gameObject }; p.souls = new List<SoulActor> { Make<SoulActor>(null, holder.transform), Make<SoulActor>(null, holder.transform) }; });
        Counted<AllLightsCachedTrigger>("lights");
        Frames(1);
        catcher.SendMessage("OnTriggerEnter2D", soul);
        catcher.SendMessage("OnTriggerEnter2D", soul);
        // The same soul collider entering twice leaves the lights trigger at 0; it must reach 1
        // only once a second, different Soul collider enters.
        Assert.Equal(0, fired["lights"]);
        catcher.SendMessage("OnTriggerEnter2D", Make<Collider2D>(c => c.tag = "Soul"));

        Counted<OnLevelIsBonus>("normal");
        var onLoaded = Counted<OnSceneLoadedTrigger>("scene");
        SceneManager.LoadScene("Freliora");
        Frames(1);
        // The OnLevelIsBonus made before Freliora loads stays at 0, the one made after reaches 1,
        // and the scene trigger counts that single load.
        Counted<OnLevelIsBonus>("bonus");

        Assert.Equal(new Dictionary<string, int> { ["layer"] = 2, ["joint"] = 1, ["lights"] = 1, ["normal"] = 0, ["scene"] = 1, ["bonus"] = 1 }, fired);
        // Once its trigger is destroyed, loading Map must not raise the scene count.
        onLoaded.Destroy();
        Frames(1);
        SceneManager.LoadScene("Map");
        Frames(1);
        Assert.Equal(1, fired["scene"]);
    }

    [Fact]
    public void EffectsRunColourAlphaAndITween()
    {
        var material = new Material { color = Color.white };
        var ambient = Counted<AmbientColor>("ambient", a => { a.material = material; a.targetColor = Color.black; a.time = 1; });
        var group = Make<CanvasGroup>();
        Counted<CanvasGroupAlphaAnim>("alpha", a => { a.target = group; a.from = 0; a.to = 1; a.time = 0.5f; a.easyType = iTween.EaseType.linear; }).Animate();
        ambient.Animate();
        Frames(15);
        // Precision 1 compares to one decimal place, leaving room for frame timing at the halfway
        // point of the 0.5 s linear fade.
        Assert.Equal(0.5f, group.alpha, 1);
        Frames(50);
        Assert.Equal((Color.black, 1f), (material.color, group.alpha));

        ambient.gameObject.SetActive(false);
        Assert.Equal(Color.white, material.color);
        ambient.Animate();
        Assert.Equal(1, fired["ambient"]);

        var effect = Make<AnimateObjects>(e => e.enabled = false);
        // The effect starts disabled, and any collider entering the iTweenTrigger must enable it.
        Make<iTweenTrigger>(t => t.effect = effect).SendMessage("OnTriggerEnter2D", Make<Collider2D>());
        Assert.True(effect.enabled);
    }

    [Fact]
    public void OpeningScalesInMovesAndKillerSoundsVary()
    {
        var camera = Make<Camera>();
        var item = new GameObject("item").transform;
        Make<ClearOpenAnimation>(c =>
        {
            c.camera = camera;
            c.cameraAnimTime = 1;
            c.from = 20;
            c.scaleObjects = new[] { item };
            c.scaleObjectsAnimTime = 0.5f;
            c.objectsDelay = 1;
        }).Invoke();
        Frames(30);
        // Partway through its 1 s the camera size lies between the start value 20 and the end
        // value 5, while the item's scale stays zero during the 1 s objectsDelay.
        Assert.InRange(camera.orthographicSize, 6f, 19f);
        Assert.Equal(new Vector3(0, 0, 0), item.localScale);
        Frames(70);
        Assert.Equal((5f, new Vector3(1, 1, 1)), (camera.orthographicSize, item.localScale));

        var panel = Make<RectTransform>(r => r.position = new Vector3(10, 10, 0));
        var moved = Make<RectTransformMoveTo>(m => { m.to = panel; m.GetComponent<RectTransform>().anchoredPosition = new Vector2(3, 4); });
        Frames(1);
        // The moved object must become a child of panel yet keep anchoredPosition (3, 4), although
        // panel sits at (10, 10) in world space.
        Assert.Same(panel, moved.transform.parent);
        Assert.Equal(new Vector2(3, 4), moved.GetComponent<RectTransform>().anchoredPosition);

        int kills = 0;
        var audio = Make<AudioSource>();
        var killer = Make<SuperKiller>(k => { k.diedAudio = audio; k.onKill = new Button.ButtonClickedEvent(); k.onKill.AddListener(() => kills++); });
        Frames(15);
        var victim = Make<Collider2D>();
        killer.SendMessage("OnTriggerEnter2D", victim);
        var pitch = audio.pitch;
        Assert.True(audio.isPlaying);
        Assert.InRange(pitch, 0.75f, 1.25f);
        killer.SendMessage("OnTriggerEnter2D", victim);
        // A second hit at once keeps the same pitch, a hit 15 frames later picks another one in
        // 0.75 to 1.25, and all three hits call onKill.
        Assert.Equal(pitch, audio.pitch);
        Frames(15);
        killer.SendMessage("OnTriggerEnter2D", victim);
        Assert.NotEqual(pitch, audio.pitch);
        Assert.Equal(3, kills);
    }

    [Fact]
    public void AnimationSequenceRunsItsStepsAtTheirTimes()
    {
        int steps = 0;
        Make<AnimationSequence>(s =>
        {
            s.sequence = new Button.ButtonClickedEvent[3];
            for (int i = 0; i < 3; i++)
            {
                s.sequence[i] = new Button.ButtonClickedEvent();
                s.sequence[i].AddListener(() => steps++);
            }
            s.Duration = new List<float> { 0.5f, 0.5f, 0f };
        });
        var seen = new List<int>();
        // With durations 0.5, 0.5 and 0, the step count is checked after 55, 65, 95 and 125 frames
        // in total and must rise by one at each check after the first.
        foreach (var frames in new[] { 55, 10, 30, 30 })
        {
            Frames(frames);
            seen.Add(steps);
        }
        Assert.Equal(new[] { 0, 1, 2, 3 }, seen);
    }
}

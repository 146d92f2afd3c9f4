/*
 * Builds the map scene by hand and checks how it reflects saved progress. It covers stars,
 * lockers, the camera and chapter target placed at the last played level, and the animated path to
 * the next level. It also covers opening a level's boosts dialog or its scene, touch panning
 * clamped at the right border, and the point spacing of a Bezier path. Played saves Born's
 * progress and loads all four levels into the cache. Map builds the scene either directly or from
 * Host.SceneLoading when the Map scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelMapTests : GameTest
{
    readonly Dictionary<string, Level> levels = new Dictionary<string, Level>();
    readonly Dictionary<string, GameObject[]> stars = new Dictionary<string, GameObject[]>();
    Transform chapterTarget;
    Dialog dialog;

    public override void Dispose()
    {
        Host.SceneLoading = null;
        base.Dispose();
    }

    /// <summary>
    /// Parents without keeping the world position, so the child sits at its parent's position; a
    /// new object already has a Transform, so that one is returned rather than added.
    /// </summary>
    static T Child<T>(GameObject parent, bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(active);
        go.transform.SetParent(parent.transform, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static void MainCamera() => GameStartTests.MainCamera().AddComponent<ProCamera2D>();

    // The map scene as authored: chapter I's levels in a row, each with its stars, locker, multiplier, a
    // finished path of points to the next level (its curve disabled), and the receiver of the played level.
    void Map()
    {
        MainCamera();
        var map = new GameObject("Map");
        map.SetActive(false);
        var chapter = new GameObject("Chapter1");
        chapter.transform.SetParent(map.transform);
        chapterTarget = Child<TouchKitMover>(map).transform;
        chapterTarget.GetComponent<TouchKitMover>().rightBorder = Child<Transform>(map);
        chapterTarget.GetComponent<TouchKitMover>().rightBorder.position = new Vector3(100, 0, 0);
        dialog = Child<Dialog>(map, false);
        var dialogTrigger = dialog.gameObject.AddComponent<SceneChangeTrigger>();
        Level previous = null;
        foreach (var name in new[] { "Born", "Begin", "New World", "My Way" })
        {
            var go = new GameObject(name);
            go.transform.SetParent(chapter.transform);
            // Levels stand 10 units apart in order: Born at x 0, Begin at 10, New World at 20 and
            // My Way at 30, so later asserts on x 10 point at Begin.
            go.transform.position = new Vector3(levels.Count * 10, 0, 0);
            // Each level's three star objects start hidden; a StarShower's onActive shows the one
            // with the same index, and the tests read the stars through these objects.
            var shown = stars[name] = Enumerable.Range(0, 3).Select(i => Child<Transform>(go, false).gameObject).ToArray();
            var path = new GameObject("PathFrom");
            path.transform.SetParent(go.transform, false);
            for (int i = 0; i < 3; i++) Child<SpriteRenderer>(path);
            var curve = go.AddComponent<BezierCurve>();
            curve.enabled = false;
            curve.next = new BezierCurve[0];
            // Links each curve to the next level's curve, building the chain from Born to My Way.
            if (previous) previous.GetComponent<BezierCurve>().next = new[] { curve };
            go.AddComponent<SceneChangeTrigger>();
            var level = levels[name] = go.AddComponent<Level>();
            level.previousLevel = previous;
            level.avatar = Child<SpriteRenderer>(go);
            level.mainStars = Child<Transform>(go);
            level.mainLocker = Child<Transform>(go);
            level.lockerIcon = Child<SpriteRenderer>(level.mainLocker.gameObject);
            level.coinsMultiplierLayout = Child<HorizontalLayoutGroup>(go);
            level.coinsMultiplier = Child<Text>(go);
            level.coinsMultiplierIcon = Child<Image>(go);
            level.levelLockTimer = Child<Text>(go, false);
            level.stars = new StarShower[3];
            for (int i = 0; i < 3; i++)
            {
                var s = level.stars[i] = Child<StarShower>(go);
                var star = shown[i];
                s.currentLevel = false;
                s.best = true;
                s.star = (StarShower.StarNumber)i;
                s.onActive = new UnityEvent();
                s.onActive.AddListener(() => star.SetActive(true));
            }
            // Only Begin has a boosts dialog, so Open on Begin shows the dialog while Open on Born
            // loads its scene.
            if (name == "Begin")
            {
                level.boostsDialog = dialog;
                level.boostsSceneChanger = dialogTrigger;
            }
            previous = level;
        }
        var rails = Child<CameraRails>(map);
        rails.Chapter1 = chapterTarget;
        var receiver = Child<LevelDataReceiver>(map);
        receiver.cameraRails = rails;
        receiver.chapter1 = chapter;
        receiver.targetChapter1 = chapterTarget.gameObject;
        receiver.chaptersRoots = new[] { chapter.transform };
        // The map is activated only once everything is set, so its components start with their
        // references in place.
        map.SetActive(true);
    }

    // "Born" played before; the other levels not yet.
    static void Played(Progress born)
    {
        FileUtils.CreateDirectory(ProgressSaver.GetFolder());
        FileUtils.SaveFile(ProgressSaver.GetFileName("Born"), born);
        // Loading all four names fills the cache, with a saved file only for Born.
        foreach (var name in new[] { "Born", "Begin", "New World", "My Way" }) ProgressSaver.ForceLoad(name);
    }

    [Fact]
    public void ReturningFromAFirstCompletionShowsStarsLocksAndAnimatesThePathToTheNextLevel()
    {
        Played(new Progress { sceneName = "Born", time = 50, totalCountOfLights = 4, bestCountOfCatchedLights = 3 });
        // Every scene load gets a main camera, and loading Map also builds the map scene around
        // it.
        Host.SceneLoading = scene => { if (scene.name == "Map") Map(); else MainCamera(); };
        SceneManager.LoadScene("Begin");
        Frames(1);
        var saver = Make<ProgressSaver>(s => { s.characters = new GameObject[0]; s.souls = new List<SoulActor>(); });
        var exit = Make<SceneChangeTrigger>(t => t.sceneName = "Map");
        Frames(30);
        // A play of Begin is finished and handed to the map through LevelDataTransfer before the
        // player leaves for it.
        saver.CompleteTracking();
        Make<LevelDataTransfer>().Save();
        exit.Enter();
        Frames(61);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);

        // Born, saved with 3 of its 4 lights caught, shows two stars; Begin, just completed, shows
        // all three; New World shows none, and My Way stays locked.
        Assert.Equal(new[] { true, true, false }, stars["Born"].Select(s => s.activeSelf));
        Assert.Equal(new[] { true, true, true }, stars["Begin"].Select(s => s.activeSelf));
        Assert.DoesNotContain(true, stars["New World"].Select(s => s.activeSelf));
        Assert.True(levels["My Way"].lockerIcon.gameObject.activeSelf);
        // The chapter target and the camera both move to Begin at x 10, the level just played.
        Assert.Equal(10, chapterTarget.position.x);
        Assert.Equal(10, Camera.main.transform.position.x);

        // The last of Begin's three path points gets a path tween. Six frames later it is still in
        // the disabled colour, and after 120 more it is in the enabled colour at full scale, with
        // New World shown unlocked.
        var point = levels["Begin"].transform.Find("PathFrom").GetChild(2);
        Assert.NotNull(point.GetComponent<LevelPointPathiTween>());
        Frames(6);
        Assert.Equal(LevelPointPathiTween.PATH_DISABLED_COLOR, point.GetComponent<SpriteRenderer>().color);
        Frames(120);
        Assert.Equal(LevelPointPathiTween.PATH_ENABLED_COLOR, point.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Vector3.one, point.localScale);
        var next = levels["New World"];
        Assert.Equal(1f, next.avatar.color.a);
        Assert.False(next.mainLocker.gameObject.activeSelf);
        Assert.Equal(Vector3.one, next.mainStars.localScale);
    }

    [Fact]
    public void LevelOpensItsBoostsDialogOrItsSceneAndThePanStopsAtTheBorder()
    {
        Played(new Progress { sceneName = "Born", time = 50 });
        Host.SceneLoading = scene => MainCamera();
        Map();
        int done = 0;
        // For the played Born level, the invoker raises onDone once in the first frame.
        Make<OnLevelDoneInvoker>(i => { i.level = levels["Born"]; i.onDone = new UnityEvent(); i.onDone.AddListener(() => done++); });
        Frames(1);
        Assert.Equal(1, done);
        Assert.False(levels["Begin"].lockerIcon.gameObject.activeSelf);
        Assert.True(levels["New World"].lockerIcon.gameObject.activeSelf);

        levels["Begin"].Open();
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Begin", dialog.GetComponent<SceneChangeTrigger>().sceneName);

        // The sequence is a touch at x 500, a drag to 692, a release (0), a touch at 1000, a drag
        // to -20000 and a release; the 192-pixel drag moves the target to about -1.7778, and the
        // long leftward drag stops it at the right border's x of 100.
        foreach (var x in new[] { 500, 692, 0, 1000, -20000, 0 })
        {
            Host.SetTouch(x == 0 ? null : new Vector2(x, 500));
            Frames(1);
            if (x == 692) Assert.Equal(-1.7778f, chapterTarget.position.x, 3);
        }
        Assert.Equal(100, chapterTarget.position.x);

        levels["Born"].Open();
        Frames(61);
        Assert.Equal("Born", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CurveLaysEvenlySpacedPointsFromALevelToTheNext()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var point = Child<SpriteRenderer>(holder).gameObject;
        // next sits 30 units to the right; curve is at the origin and generates its points from
        // the inactive prefab under holder.
        var next = Make<BezierCurve>(c => { c.transform.position = new Vector3(30, 0, 0); c.next = new BezierCurve[0]; c.endMagnetPositions = new List<Vector3>(); });
        var curve = Make<BezierCurve>(c =>
        {
            c.next = new[] { next };
            c.endMagnetPositions = new List<Vector3>();
            c.generatePoint = true;
            c.pointObject = point;
        });
        next.previous = curve;
        Frames(2);
        var points = curve.transform.Find("PathFrom").Cast<Transform>().Select(t => t.position).ToList();
        // There are eleven points from x 5 to x 25, 2 apart: 5 + 10 × 2 = 25, which leaves 5 units
        // at each end of the 30-unit span.
        Assert.Equal(11, points.Count);
        Assert.Equal(5, points[0].x, 3);
        Assert.All(points.Skip(1).Zip(points, (a, b) => Vector3.Distance(a, b)), d => Assert.Equal(2, d, 3));
        Assert.Equal(new Vector3(25, 0, 0), points.Last());
    }
}

/*
 * Checks that the scene checker components write to Console.Error, once per kind of problem. The
 * problems are a collider moved without a Rigidbody2D parent, a static object that moves, and an
 * over-scaled sprite. Standard error goes into a StringWriter and is restored in finally, even if
 * an assertion fails, and Count counts each message.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SceneCheckerTests : GameTest
{
    /// <summary>
    /// A sprite checker with a named sprite and the given y scale, optionally under a parent.
    /// </summary>
    static SpriteRendererScaleChecker Sprite(string name, float scale, Transform parent = null) => Make<SpriteRendererScaleChecker>(c =>
    {
        c.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        c.transform.localScale = new Vector3(1, scale, 1);
    }, parent);

    [Fact]
    public void CheckersLogOnceWhenAnObjectMovesOrIsOverScaled()
    {
        var errors = new StringWriter();
        var console = Console.Error;
        Console.SetError(errors);
        try
        {
            var loose = Make<ColliderMovingChecker>();
            // This collider sits under a Rigidbody2D's transform, so its movement is not reported.
            var held = Make<ColliderMovingChecker>(null, Make<Rigidbody2D>().transform);
            // Only the object marked static is expected to be reported when moved.
            var fixedOne = Make<StaticMovingChecker>(c => c.gameObject.isStatic = true);
            var moving = Make<StaticMovingChecker>();
            loose.Init();
            held.Init();
            fixedOne.Init();
            moving.Init();
            // Of these four sprites, only one over-scale message is expected. The others are at
            // scale 1, use "quad", or sit under "[Dialog] Shop".
            Sprite("rock", 4).Init();
            Sprite("rock", 1).Init();
            Sprite("quad", 4).Init();
            Sprite("rock", 4, new GameObject("[Dialog] Shop").transform).Init();
            Frames(60);
            // 60 frames without movement log nothing.
            Assert.Empty(errors.ToString());

            foreach (var t in new Component[] { loose, held, fixedOne, moving }) t.transform.position += new Vector3(1, 0, 0);
            Frames(70);
            // loose and fixedOne move a second time, yet each message still appears only once.
            foreach (var t in new Component[] { loose, fixedOne }) t.transform.position += new Vector3(1, 0, 0);
            Frames(250);
            Assert.Equal(1, Count(errors, "Collider transformation without Rigidbody detected"));
            Assert.Equal(1, Count(errors, "Static object moving detected"));
            Assert.Equal(1, Count(errors, "SpriteRenderer overscaling detected"));
            // The log line carries the scene name and the checker's type.
            Assert.Contains("[Scene]:ColliderMovingChecker:", errors.ToString());
        }
        finally
        {
            Console.SetError(console);
        }
    }

    /// <summary>
    /// Regex.Escape makes the message match literally.
    /// </summary>
    static int Count(StringWriter errors, string message) => Regex.Matches(errors.ToString(), Regex.Escape(message)).Count;
}

/*
 * Drives the camera components through frames and checks where they move things. A camera position
 * steers the main camera and switches the others off. A follower leads a moving target, with or
 * without a ProCamera2D. Parallax layers shift and scale with the camera, a parent clearer
 * detaches an object, objects scale with the camera size, and movement keys push a camera.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    /// <summary>
    /// Other components find this camera through the "MainCamera" tag.
    /// </summary>
    static Camera MainCamera() => Make<Camera>(c => c.tag = "MainCamera");

    [Fact]
    public void CameraPositionSteersTheMainCameraAndSwitchesOtherPositionsOff()
    {
        var camera = MainCamera();
        var shown = new GameObject("shown");
        shown.SetActive(false);
        var animated = Make<Animator>();
        var first = Make<CameraPosition>(p =>
        {
            p.activateObjects = new[] { shown, animated.gameObject };
            p.deactivateObjects = new GameObject[0];
        });
        // Making the first position turns on its activate objects and sets "show" on any Animator
        // among them.
        Assert.True(shown.activeSelf && animated.GetBool("show"));

        var second = Make<CameraPosition>(p =>
        {
            p.transform.position = new Vector3(4, 2, -10);
            p.cameraSize = 8;
            p.activateObjects = new GameObject[0];
            p.deactivateObjects = new GameObject[0];
        });
        // A newly made position deactivates the earlier one and the objects that position had
        // turned on, and sets "hide" on its Animator.
        Assert.False(first.gameObject.activeSelf || shown.activeSelf);
        Assert.True(animated.GetBool("hide"));
        Frames(10);
        // The camera glides rather than jumps: after 10 frames x lies part way from 0 toward 4.
        Assert.InRange(camera.transform.position.x, 1f, 3.5f);
        Frames(110);
        Assert.InRange(Vector3.Distance(new Vector3(4, 2, -10), camera.transform.position), 0f, 0.01f);
        // After 120 frames in all, the camera sits within 0.01 of the target position and has
        // taken its size of 8.
        Assert.Equal(8f, camera.orthographicSize, 3);

        var canvas = Make<CanvasMainCameraSetter>();
        Frames(1);
        Assert.Same(camera, canvas.GetComponent<Canvas>().worldCamera);
    }

    [Fact]
    public void CameraFollowsItsTargetLookingAheadWithOrWithoutProCamera()
    {
        var target = new GameObject("target").transform;
        int moves = 0;
        var plain = Make<EvilCamera2DFollow>(f => { f.target = target; f.transform.position = new Vector3(0, 0, -10); });
        var pro = Make<EvilCamera2DFollow>(f =>
        {
            f.target = target;
            // PreMoveUpdate is set so the test can count the calls the follower makes through
            // ProCamera2D.
            f.gameObject.AddComponent<ProCamera2D>().PreMoveUpdate = dt => moves++;
            f.transform.position = new Vector3(0, 0, -10);
        });
        for (int i = 0; i < 240; i++)
        {
            // The target moves 0.05 in x per frame, 12 in total over 240 frames.
            target.position += new Vector3(0.05f, 0.01f, 0);
            Frames(1);
        }
        foreach (var follow in new[] { plain, pro })
        {
            // Both followers lead ahead of a target moving right by 0.3 to 1.5 units, and keep
            // their z of -10.
            Assert.InRange(follow.transform.position.x - target.position.x, 0.3f, 1.5f);
            Assert.Equal(-10f, follow.transform.position.z, 2);
        }
        // The ProCamera2D hook runs exactly once per frame.
        Assert.Equal(240, moves);
        Frames(400);
        // Once the target stops, 400 more frames let both followers settle onto it.
        Assert.Equal(target.position.x, plain.transform.position.x, 1);
        Assert.Equal(target.position.y, pro.transform.position.y, 1);
    }

    [Fact]
    public void ParallaxLayersMoveByTheirOffsets()
    {
        var camera = Make<ParallaxCamera>(p =>
        {
            // A height scale of 0 presumably keeps vertical camera moves out of the layers'
            // offsets. Only the results below are checked.
            p.heightScale = 0;
            p.tag = "MainCamera";
            p.gameObject.AddComponent<Camera>();
            p.transform.position = new Vector3(0, 0, -10);
        });
        var far = Make<Parallax>(p => { p.offset = 2; p.orthographicSize = true; p.transform.position = new Vector3(0, 0, 5); });
        var near = Make<Parallax>(p => { p.offset = 2; p.reverse = true; });
        Frames(1);
        camera.transform.position = new Vector3(10, 4, -10);
        camera.GetComponent<Camera>().orthographicSize = 10;
        Frames(1);
        // With offset 2, the far layer moves by the camera position divided by 2, (10,4) to (5,2),
        // and keeps its z of 5.
        Assert.Equal(new Vector3(5, 2, 5), far.transform.position);
        // With orthographicSize set, the far layer's scale follows the camera's new size of 10,
        // reaching 2 on every axis.
        Assert.Equal(new Vector3(2, 2, 2), far.transform.localScale);
        // The reversed near layer moves by the camera position times 2, (10,4) to (20,8).
        Assert.Equal(new Vector3(20, 8, 0), near.transform.position);

        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(5, 0, 0);
        var clear = Make<ClearParent>(c =>
        {
            c.cleanOffset = true;
            c.gameObject.AddComponent<ProCamera2DParallax>();
            c.transform.position = new Vector3(7, 1, 0);
        }, parent);
        Assert.Null(clear.transform.parent);
        // The clearer leaves the parent, and its root position loses the parent's offset: world x
        // 7 minus parent x 5 gives 2.
        Assert.Equal(new Vector3(2, 1, 0), clear.GetComponent<ProCamera2DParallax>().RootPosition);
    }

    [Fact]
    public void ObjectsScaleWithTheCameraAndKeysMoveIt()
    {
        var camera = Make<Camera>(c => c.transform.position = new Vector3(0, 0, -10));
        var scaled = Make<ScaleObjectWithCamera>(s => { s.camera = camera; s.transform.position = new Vector3(2, 1, 0); });
        camera.orthographicSize = 10;
        Frames(1);
        // At orthographic size 10, the expected scale factor is log base 3 of 4.
        float k = Mathf.Log(4, 3);
        Assert.InRange(Vector3.Distance(new Vector3(k, k, k), scaled.transform.localScale), 0f, 1e-4f);
        // x is multiplied by the same factor while y and z are kept.
        Assert.InRange(Vector3.Distance(new Vector3(2 * k, 1, 0), scaled.transform.position), 0f, 1e-4f);

        var mover = Make<MoveCamera>(m => { m.speed = 60; m.gameObject.AddComponent<Rigidbody>(); });
        Host.SetKey(KeyCode.D, true);
        Host.SetKey(KeyCode.S, true);
        Frames(1);
        var velocity = mover.GetComponent<Rigidbody>().velocity;
        // D pushes the camera right and S pushes it down.
        Assert.True(velocity.x > 0 && velocity.y < 0);
    }
}

/*
 * Checks sharing and image capture. A score share either captures the screen at the end of a frame
 * and shares it with a message, or shares a link straight away. Screenshots hide the skills layout
 * for the capture, restore it afterwards and give repeated names a numbered suffix. A camera
 * render writes a PNG of the requested size and then leaves the camera as it was.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SharingTests : GameTest
{
    public SharingTests()
    {
        SceneManager.LoadScene("Born");
        Frames();
    }

    /// <summary>
    /// Reads a file and requires the PNG signature in its first four bytes before returning the
    /// bytes.
    /// </summary>
    static byte[] Png(string path)
    {
        var bytes = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes[..4]);
        return bytes;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    [Fact]
    public void ShareByFacebookLinkOrCapturedScreen()
    {
        var score = Make<Text>();
        score.text = "12 000";
        var share = Make<ImageShare>(s => s.score = score);
        Frames();
        share.Share();
        // The capture waits for the end of the frame, so nothing is shared yet on the call itself.
        Assert.DoesNotContain("ShareMedia", output.ToString());
        Frames(); // captured at the end of the frame
        Assert.Contains("[UltimateMobile] ShareMedia caption=Share message=I scored 12 000 on level 'Born'! http://www.studio.example with image", output.ToString());

        share.type = ImageShare.Type.Facebook;
        // Facebook shares a link and needs no capture, so its log line shows up without a frame
        // passing.
        share.Share();
        Assert.Contains("[Facebook] ShareLink http://www.studio.example/ title=My new score description=I scored 12 000 on level 'Born'!  " +
            "photo=http://www.studio.example/assets/images/studio-logo.jpg", output.ToString());
    }

    [Fact]
    public void ScreenshotsNumberedWithUiHidden()
    {
        var safeArea = Child("iPhone X safe area", Child("Canvas", new GameObject("Game Package")));
        var skills = Child("SkillsLayout", safeArea);
        var pause = Child("Pause Button", safeArea);
        // The pause button starts off and must stay off after the capture, not be switched on in
        // the restore step.
        pause.SetActive(false);
        var maker = ScreenshotMaker.Instance;
        maker.Screenshot();
        // The skills layout is hidden at once, for the capture, and comes back two frames later.
        Assert.False(skills.activeSelf);
        Frames(2);
        Assert.True(skills.activeSelf);
        Assert.False(pause.activeSelf);
        maker.Screenshot();
        Frames(2);
        string folder = Path.Combine(dataPath, "Screenshoots");
        Png(Path.Combine(folder, "Born_0.png"));
        // The second capture for the same scene gets "(1)" added instead of overwriting
        // "Born_0.png", and LastPath names that newest file.
        Png(Path.Combine(folder, "Born_0(1).png"));
        Assert.Equal(Path.Combine(folder, "Born_0(1).png"), ScreenshotMaker.LastPath);
    }

    [Fact]
    public void CameraAlphaRenderWritesPng()
    {
        var render = Make<CameraAlphaRender>(c =>
        {
            c.directoryFullPath = dataPath + "/";
            c.fileName = "alpha.png";
            c.width = 64;
            c.height = 32;
            c.renderValue = true;
        });
        Frames();
        var png = Png(Path.Combine(dataPath, "alpha.png"));
        // PNG stores width and height big-endian at offsets 16 and 20; the low two bytes of each
        // must read 64 and 32.
        Assert.Equal((64, 32), (png[19] | png[18] << 8, png[23] | png[22] << 8));
        var camera = render.GetComponent<Camera>();
        Assert.True(camera.enabled);
        // After the render the camera is on again and draws to the screen, not to a texture.
        Assert.Null(camera.targetTexture);
    }
}

/*
 * Renders this camera once into an offscreen ARGB32 texture of the set size and writes it to disk
 * as a PNG, keeping the alpha channel. Setting renderValue in the inspector triggers one render on
 * the next Update, which clears the flag again.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(Camera))]
public class CameraAlphaRender : MonoBehaviour
{
    public bool renderValue;
    Camera camera;
    public string directoryFullPath = "C:/";
    public string fileName ="texture.png";
    public int width = 4096;
    public int height = 4096;

    void Awake () 
    {
        camera = GetComponent<Camera>();
    }

    void Update () 
    {
        if(renderValue)
        {
            renderValue = false;
            Render();
        }
    }

    public void Render()
    {
        // The camera is disabled while it renders into the texture and re-enabled at the end.
        // RenderTexture.active is saved here and restored afterwards, so other rendering keeps its
        // target.
        camera.enabled = false;
        RenderTexture rt =  RenderTexture.active;
        RenderTexture renderTexture = new RenderTexture ( width,height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        camera.targetTexture = renderTexture;
        RenderTexture.active = renderTexture;
        camera.Render();
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();
        Debug.Log("Render Texture:" + directoryFullPath + fileName);
        // The path is a plain concatenation, so directoryFullPath needs its trailing separator.
        File.WriteAllBytes(directoryFullPath + fileName, bytes);
        Destroy(tex);
        camera.targetTexture = null;
        RenderTexture.active = rt;
        Destroy(renderTexture);
        camera.enabled = true;
    }
}

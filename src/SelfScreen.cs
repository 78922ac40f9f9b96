/*
 * On F11, renders the attached camera off-screen at xres by yres, reads the image back and saves
 * it as a numbered PNG under the persistent data path. The counter is kept in PlayerPrefs, so
 * files are not overwritten across sessions.
 */
using UnityEngine;
using System.IO;


[RequireComponent(typeof(Camera))]
public class SelfScreen : MonoBehaviour {
    Camera cam;
    public int xres = 2048;
    public int yres = 1536;

    void Start () {
        cam = GetComponent<Camera>();
    }
    void Update () {
        if (Input.GetKeyDown(KeyCode.F11))
            CaptureScreenshot(cam, xres, yres);
    }
    void CaptureScreenshot (Camera c, int? resx, int? resy) {
        if (!PlayerPrefs.HasKey("LastScreenshot")) PlayerPrefs.SetInt("LastScreenshot", 0);
        int last = PlayerPrefs.GetInt("LastScreenshot");

        // Null sizes fall back to 2048 by 1536.
        int resX = resx.HasValue ? resx.Value : 2048;
        int resY = resy.HasValue ? resy.Value : 1536;

        var rt = new RenderTexture(resX, resY, 24);
        c.targetTexture = rt;
        c.Render();
        // ReadPixels copies from the active render texture, so it is set here and cleared after,
        // and the camera is pointed back at the screen.
        RenderTexture.active = rt;
        var screenShot = new Texture2D(resX, resY, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, resX, resY), 0, 0);
        RenderTexture.active = null;
        c.targetTexture = null;
        Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        string path = Path.Combine(Application.persistentDataPath, "screen" + last + ".png");
        File.WriteAllBytes(path, bytes);
        // The counter advances only after the file is written.
        PlayerPrefs.SetInt("LastScreenshot", last + 1);
    }
}

/*
 * On F8, renders the scene from a camera into a cubemap and writes each of its six faces as a PNG
 * named name_face.png under the persistent data path. The name defaults to "cube" when fileName is
 * empty.
 */
using UnityEngine;
using System.Linq;
using System.IO;


public class CubemapCapturer : MonoBehaviour {
    public Camera camera;
    public int resolution;
    public string fileName = string.Empty;

    void Awake () {
        // Zero means unset. The camera falls back to this object's own camera, then to any camera
        // in the scene.
        if (resolution == 0) resolution = 1024;
        if (camera) return;
        if ((camera = GetComponent<Camera>()) == null)
            camera = GameObject.FindObjectOfType<Camera>();
    }
    void Update () {
        if (Input.GetKeyDown(KeyCode.F8)) Capture();
    }
    public void Capture () {
        var cubemap = new Cubemap(resolution, TextureFormat.RGB24, false);
        camera.RenderToCubemap(cubemap);
        string name = fileName != string.Empty ? fileName : "cube";
        for (int i = 0; i < 6; ++i){
            var tex = new Texture2D(resolution, resolution, TextureFormat.RGB24, false);
            // Reversing the pixel array flips the face both horizontally and vertically.
            tex.SetPixels(cubemap.GetPixels((CubemapFace)i).Reverse().ToArray());

            byte[] bytes = tex.EncodeToPNG();
            string path = Path.Combine(Application.persistentDataPath, name + "_" + i + ".png");
            File.WriteAllBytes(path, bytes);
            // Each texture, and then the cubemap, is destroyed after use so repeated captures do
            // not pile up.
            Destroy(tex);
        }
        Destroy(cubemap);
    }
}

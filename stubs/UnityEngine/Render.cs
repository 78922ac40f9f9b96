// Stand-in for the game engine's (Unity's) plain renderer: a camera renders its background colour
// into textures, and Texture2D encodes a real PNG of its pixels.
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
  public enum TextureFormat { RGB24 }
  public enum CubemapFace { PositiveX, NegativeX, PositiveY, NegativeY, PositiveZ, NegativeZ }

  public class Texture : Object
  {
    public int width, height;
    internal Color[] pixels;
    internal Texture(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
  }

  public class RenderTexture : Texture
  {
    public static RenderTexture active;
    public RenderTexture(int width, int height, int depth) : base(width, height) { }
  }

  public class Texture2D : Texture
  {
    /// <summary>
    /// The format and mipChain arguments are ignored, so pixels keep full float colours; in Unity
    /// an RGB24 texture keeps 8 bits per channel.
    /// </summary>
    public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }
    public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }
    /// <summary>Copies source from the active render texture to (destX, destY).</summary>
    public void ReadPixels(Rect source, int destX, int destY)
    {
      for (int y = 0; y < (int)source.height; y++)
        for (int x = 0; x < (int)source.width; x++)
          pixels[(destY + y) * width + destX + x] = RenderTexture.active.pixels[((int)source.y + y) * RenderTexture.active.width + (int)source.x + x];
    }
    public byte[] EncodeToPNG()
    {
      var bytes = pixels.SelectMany(c => new[] { c.r, c.g, c.b }).Select(v => (byte)(Mathf.Clamp01(v) * 255)).ToArray();
      using (var stream = new MemoryStream())
      {
        new ImageWriter().WritePng(bytes, width, height, ColorComponents.RedGreenBlue, stream);
        return stream.ToArray();
      }
    }
  }

  public class Cubemap : Texture
  {
    internal Color[][] faces;
    public Cubemap(int width, TextureFormat format, bool mipChain) : base(0, 0)
    {
      this.width = height = width;
      faces = Enumerable.Range(0, 6).Select(i => new Color[width * width]).ToArray();
    }
    public Color[] GetPixels(CubemapFace face) { return faces[(int)face]; }
  }

  public class Camera : Behaviour
  {
    public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
    public RenderTexture targetTexture;
    /// <summary>
    /// Draws no scene objects: it only fills the target texture with backgroundColor, whereas a
    /// Unity camera renders what it sees.
    /// </summary>
    public void Render() { Fill(targetTexture.pixels); }
    public bool RenderToCubemap(Cubemap cubemap)
    {
      foreach (var face in cubemap.faces) Fill(face);
      return true;
    }
    void Fill(Color[] pixels) { for (int i = 0; i < pixels.Length; i++) pixels[i] = backgroundColor; }
  }

  public class AudioListener : Behaviour { }
}

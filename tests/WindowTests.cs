using System.Drawing;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace MitsubishiLogo {
  public class WindowTests {
    byte[] _pixels;
    int _width;

    // Runs the window as Program.Main does, resizes it while it runs, and reads back a frame that it
    // drew: the back buffer still holds it when the next RenderFrame event is raised.
    void Draw(int width, int height) {
      using (Window window = new Window()) {
        int frames = 0;
        window.RenderFrame += (sender, e) => {
          if (++frames == 1) window.ClientSize = new Size(width, height);
          if (frames < 10 || (window.Width != width || window.Height != height) && frames < 300) return;
          _width = width;
          _pixels = new byte[width * height * 4];
          GL.ReadBuffer(ReadBufferMode.Back);
          GL.ReadPixels(0, 0, width, height, PixelFormat.Rgba, PixelType.UnsignedByte, _pixels);
          window.Close();
        };
        window.Run(60.0, 60.0);
      }
    }

    // The lowest red value within 2 px of a point in GL's bottom-up pixels, shifted right by dx.
    int Red(int x, int y, int dx) {
      int red = 255;
      for (int i = x + dx - 2; i <= x + dx + 2; i++)
        for (int j = y - 2; j <= y + 2; j++)
          red = System.Math.Min(red, _pixels[(j * _width + i) * 4]);
      return red;
    }

    void AssertLogo(int dx) {
      int top = _pixels.Length / 4 / _width - 3, right = _width - 3;
      foreach (int[] p in new[] { new[] { 2, 2 }, new[] { right, 2 }, new[] { 2, top }, new[] { right, top } })
        Assert.True(Red(p[0], p[1], 0) > 250, $"corner {p[0]},{p[1]} is not white");
      // Centre, outer tips, then a slanted edge of each diamond.
      foreach (int[] p in new[] { new[] { 125, 125 }, new[] { 125, 233 }, new[] { 31, 71 }, new[] { 219, 71 },
                                  new[] { 141, 206 }, new[] { 47, 98 }, new[] { 203, 98 } })
        Assert.True(Red(p[0], p[1], dx) < 200, $"{p[0]},{p[1]} is not dark");
      // The middle of each diamond.
      foreach (int[] p in new[] { new[] { 125, 179 }, new[] { 78, 98 }, new[] { 172, 98 } })
        Assert.True(Red(p[0], p[1], dx) > 250, $"{p[0]},{p[1]} is not white");
    }

    [Fact]
    public void DrawsThreeDiamondOutlinesOnWhite() {
      Draw(250, 250);
      AssertLogo(0);
    }

    [Fact]
    public void KeepsTheLogoCentredAndInShapeWhenResized() {
      Draw(500, 250);
      AssertLogo(125);
    }
  }
}

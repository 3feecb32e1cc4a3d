/*
 * Opens the logo window and runs its update and render loop.
 */
namespace MitsubishiLogo {
  class Program {
    static void Main(string[] args) {
      using (Window window = new Window()) {
        window.Title = "OpenGL 3, C#";

        window.Run(60.0, 60.0);
      }
    }
  }
}

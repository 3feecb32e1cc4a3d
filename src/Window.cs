/*
 * Draws three outlined diamonds, 120 degrees apart around the origin, in black on a white
 * background. OnLoad compiles the shaders, uploads the four shared vertices and looks up the
 * matrix uniform. OnResize rebuilds the projection for the window's shape. OnRenderFrame combines
 * each diamond's model matrix with that projection and draws it.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace MitsubishiLogo {
  class Window : GameWindow {
    /// <summary>
    /// These are row-vector OpenTK matrices, so model times projection applies the model transform
    /// first.
    /// </summary>
    Matrix4 _projMatrix, _modelMatrix;
    Matrix4 _mpMatrix;

    int _uMPMatrixLocation;

    /// <summary>
    /// The mode asks for 32-bit colour, no depth or stencil buffer, and 4 samples for
    /// multisampling.
    /// </summary>
    public Window() :
      base(250, 250, new OpenTK.Graphics.GraphicsMode(32, 0, 0, 4))
    {}

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);

      string vertexShaderCode = @"
                    #version 130
 
                    in vec3 aPosition;
                    uniform mat4 uMPMatrix;
 
                    void main()
                    {
                        gl_Position = uMPMatrix * vec4(aPosition, 1.0);
                    }
                ";

      string fragmentShaderCode = @"
                    #version 130
                    precision mediump float;
 
                    out vec4 fragColor;
 
                    void main()
                    {
                        fragColor = vec4(0.0);
                    }
                ";

      int vs = GL.CreateShader(ShaderType.VertexShader);
      GL.ShaderSource(vs, vertexShaderCode);
      GL.CompileShader(vs);

      int fs = GL.CreateShader(ShaderType.FragmentShader);
      GL.ShaderSource(fs, fragmentShaderCode);
      GL.CompileShader(fs);

      int program = GL.CreateProgram();
      GL.AttachShader(program, vs);
      GL.AttachShader(program, fs);

      GL.LinkProgram(program);
      GL.UseProgram(program);

      int vbo;
      GL.CreateBuffers(1, out vbo);

      // The diamond is one unit wide and 1.732 tall, centred on the origin at z = -1, inside the
      // orthographic depth range.
      float[] positions = {
        0.0f,   -0.866f, -1.0f,
        0.5f,    0.0f,   -1.0f,
        0.0f,    0.866f, -1.0f,
       -0.5f,    0.0f,   -1.0f
      };

      GL.BindBuffer(BufferTarget.ArrayBuffer, vbo);
      GL.BufferData<float>(BufferTarget.ArrayBuffer, (IntPtr)(sizeof(float) * positions.Length), positions, BufferUsageHint.StaticDraw);

      int aPosition = GL.GetAttribLocation(program, "aPosition");
      // The positions are tightly packed xyz floats, starting at offset zero in the bound buffer.
      GL.VertexAttribPointer(aPosition, 3, VertexAttribPointerType.Float, false, 0, 0);
      GL.EnableVertexAttribArray(aPosition);

      _uMPMatrixLocation = GL.GetUniformLocation(program, "uMPMatrix");

      GL.ClearColor(1.0f, 1.0f, 1.0f, 1.0f);
    }

    protected override void OnRenderFrame(FrameEventArgs e) {
      base.OnRenderFrame(e);

      GL.Clear(ClearBufferMask.ColorBufferBit);

      // Scaling by 5 puts the bottom vertex at y = -4.33, and moving up 4.33 brings it to the
      // origin, so the diamond stands on the centre point.
      _modelMatrix = Matrix4.CreateScale(5.0f, 5.0f, 1.0f) * Matrix4.CreateTranslation(0.0f, 4.33f, 0.0f);
      _mpMatrix = _modelMatrix * _projMatrix;
      // The same uniform is overwritten before each draw, so each DrawArrays call uses the matrix
      // set just before it.
      GL.UniformMatrix4(_uMPMatrixLocation, false, ref _mpMatrix);
      GL.DrawArrays(PrimitiveType.LineLoop, 0, 4);

      // Rotation comes last, so this diamond swings about its bottom tip, which is the shared
      // centre.
      _modelMatrix = Matrix4.CreateScale(5.0f, 5.0f, 1.0f) * 
               Matrix4.CreateTranslation(0.0f, 4.33f, 0.0f) *
               Matrix4.CreateRotationZ(MathHelper.DegreesToRadians(120.0f));
      _mpMatrix = _modelMatrix * _projMatrix;
      GL.UniformMatrix4(_uMPMatrixLocation, false, ref _mpMatrix);
      GL.DrawArrays(PrimitiveType.LineLoop, 0, 4);

      _modelMatrix = Matrix4.CreateScale(5.0f, 5.0f, 1.0f) * 
               Matrix4.CreateTranslation(0.0f, 4.33f, 0.0f) *
               Matrix4.CreateRotationZ(MathHelper.DegreesToRadians(240.0f));
      _mpMatrix = _modelMatrix * _projMatrix;
      GL.UniformMatrix4(_uMPMatrixLocation, false, ref _mpMatrix);
      GL.DrawArrays(PrimitiveType.LineLoop, 0, 4);

      SwapBuffers();
    }

    protected override void OnResize(EventArgs e) {
      base.OnResize(e);

      GL.Viewport(0, 0, Width, Height);

      float aspectRatio = (float)Width / Height;
      // Height is fixed at 20 world units and width follows the window; for example, 500x250 gives
      // 40 units wide.
      float worldWidth = aspectRatio * 20.0f;

      _projMatrix = Matrix4.CreateOrthographic(worldWidth, 20.0f, 100.0f, -100.0f);
    }
  }
}

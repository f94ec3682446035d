/*
 * Thin wrappers over fixed-function OpenGL state calls, each setting one piece of state on the
 * current context, so they only take effect on a thread that has a current GL context. The state
 * persists until it is changed, so a setting made once applies to everything drawn afterwards.
 */
using MyShooter;
using Tao.OpenGl;

namespace CSGL
{
    // The OpenGL view settings that FirstPersonCamera's guns are drawn with.
    public class OGLView
    {
        public Mesh m1 = new Mesh();
        private string anim = "";

        public void init()
        {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
        }

        public void drawFilled()
        {
            Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
        }

        public void drawSmooth()
        {
            Gl.glShadeModel(Gl.GL_SMOOTH);
        }

        public void drawTextured(bool on)
        {
            if (on)
                Gl.glEnable(Gl.GL_TEXTURE_2D);
            else
                Gl.glDisable(Gl.GL_TEXTURE_2D);
        }

        public void drawLights(bool on)
        {
            if (on)
                Gl.glEnable(Gl.GL_LIGHTING);
            else
                Gl.glDisable(Gl.GL_LIGHTING);
        }

        public void setColor(float r, float g, float b)
        {
            Gl.glColor3f(r, g, b);
        }

        public void setAnim(string name)
        {
            anim = name;
        }
    }
}

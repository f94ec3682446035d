/*
 * Represents a pickup lying at a fixed height at an x/z position, with its own OpenGL texture. The
 * constructor stores the position, fixes y at -2 and loads the crate image into a new texture, so
 * it needs a current GL context. Draw renders only health packs, as a sphere-mapped unit cube at
 * the stored position; other types draw nothing. The position getters feed the owner's collision
 * tests.
 */
using System;
using Tao.OpenGl;
using System.Drawing;
using Tao.Platform.Windows;
using Tao.FreeGlut;

namespace MyShooter
{
    public class Bonus
    {
        private double xaxis = 0.0;
        private double yaxis = 0.0;
        private double zaxis = 0.0;
        private BonusType type;
        /// <summary>
        /// GL texture name filled in by LoadObjects; each call generates a new name and overwrites
        /// it.
        /// </summary>
        private UInt32 TexID;
        public Bonus(double x, double z, BonusType t)
        {
            this.xaxis = x;
            this.zaxis = z;
            // Fixed at -2, the same height at which MyShooter places the player's collision
            // sphere, so pickup tests compare spheres on one level.
            this.yaxis = -2;
            this.type = t;
            this.LoadObjects();
        }
        public void LoadObjects()
        {
            LoadTexture("Crate.bmp", out this.TexID);
        }
        public double getXaxis()
        {
            return xaxis;
        }
        public double getYaxis()
        {
            return yaxis;
        }
        public double getZaxis()
        {
            return zaxis;
        }
        public Vector3 getCurrPos()
        {
            return new Vector3((float)xaxis, (float)yaxis, (float)zaxis);
        }
        void LoadTexture(String path, out UInt32 tex)
        {
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(path);
            // Rotate180FlipX amounts to a vertical flip, putting the bitmap's top-down rows into
            // the bottom-up order OpenGL expects.
            image.RotateFlip(RotateFlipType.Rotate180FlipX);
            System.Drawing.Imaging.BitmapData bitmapdata;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
            // Forcing 24bpp makes every pixel three bytes in blue, green, red order, matching
            // GL_BGR below; GDI+ pads rows to 4 bytes, as does OpenGL's default unpack alignment.
            bitmapdata = image.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Gl.glGenTextures(1, out tex);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, tex);
            Gl.glTexEnvf(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_REPLACE);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGB8, image.Width, image.Height,
                0, Gl.GL_BGR, Gl.GL_UNSIGNED_BYTE, bitmapdata.Scan0);
            // Unlocking comes only after glTexImage2D, which has copied the pixels into the
            // texture by then.
            image.UnlockBits(bitmapdata);
            image.Dispose();
        }
        /// <summary>
        /// Builds a unit cube from six DrawSquare calls, each pushed 0.5 from the centre along one
        /// axis and rotated 90 degrees when the face must lie across x or y.
        /// </summary>
        private void DrawCube()
        {
            Gl.glPushMatrix();
            Gl.glTranslatef(0, -0.5f, 0);
            Gl.glRotatef(90, 1, 0, 0);
            this.DrawSquare();
            Gl.glPopMatrix();
            Gl.glPushMatrix();
            Gl.glTranslatef(0, 0, -0.5f);
            this.DrawSquare();
            Gl.glPopMatrix();
            Gl.glPushMatrix();
            Gl.glTranslatef(-0.5f, 0, 0);
            Gl.glRotatef(90, 0, 1, 0);
            this.DrawSquare();
            Gl.glPopMatrix();
            Gl.glPushMatrix();
            Gl.glTranslatef(0, 0, 0.5f);
            this.DrawSquare();
            Gl.glPopMatrix();
            Gl.glPushMatrix();
            Gl.glTranslatef(0.5f, 0, 0);
            Gl.glRotatef(90, 0, 1, 0);
            this.DrawSquare();
            Gl.glPopMatrix();
            Gl.glPushMatrix();
            Gl.glTranslatef(0, 0.5f, 0);
            Gl.glRotatef(90, 1, 0, 0);
            this.DrawSquare();
            Gl.glPopMatrix();
        }
        public void DrawSquare()
		{
			Gl.glBegin(Gl.GL_QUADS);
            Gl.glTexCoord2f(0.0f, 0.0f);
            Gl.glVertex3f(-0.5f, -0.5f, 0);
            Gl.glTexCoord2f(1f, 0f);
            Gl.glVertex3f(0.5f, -0.5f, 0f);
            Gl.glTexCoord2f(1, 1);
            Gl.glVertex3f(0.5f, 0.5f, 0);
            Gl.glTexCoord2f(0, 1);
            Gl.glVertex3f(-0.5f, 0.5f, 0);
			Gl.glEnd();
        }
        public void Draw()
        {
            Gl.glPushMatrix();
            // Other types only push and pop the matrix, so nothing appears for them.
            if (this.type == BonusType.HealthPack)
            {
                Gl.glEnable(Gl.GL_TEXTURE_2D);
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, this.TexID);
                Gl.glTexEnvf(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_REPLACE);
                // Generated sphere-map coordinates replace whatever the cube supplies, so the
                // texture wraps by normal and view direction.
                Gl.glEnable(Gl.GL_TEXTURE_GEN_S);
                Gl.glEnable(Gl.GL_TEXTURE_GEN_T);
                Gl.glTexGeni(Gl.GL_S, Gl.GL_TEXTURE_GEN_MODE, Gl.GL_SPHERE_MAP);
                Gl.glTexGeni(Gl.GL_T, Gl.GL_TEXTURE_GEN_MODE, Gl.GL_SPHERE_MAP);
                Gl.glTranslated(xaxis, yaxis, zaxis);
                Glut.glutSolidCube(1);
                // Turned off again so later geometry is not textured or given generated
                // coordinates.
                Gl.glDisable(Gl.GL_TEXTURE_GEN_S);
                Gl.glDisable(Gl.GL_TEXTURE_GEN_T);
                Gl.glDisable(Gl.GL_TEXTURE_2D);
            }
            Gl.glPopMatrix();
        }
    }
}

public enum BonusType { HealthPack, Ammo };

using System;
using Tao.OpenGl;
using Tao.FreeGlut;
using CSGL;
using System.Media;

namespace MyShooter
{
    public class FirstPersonCamera
    {
        private MyMd2 md2;
        private OGLView OGL = new OGLView();
        
        public Vector3 P;
        public Vector3 R;
        public Vector3 U;
        public Vector3 D;
        //jump
        bool isJumping = false;
        bool isFalling = false;
        double jump = 0;

       
     
        public Vector3 LookDirection {
            get { return -D; }
            set {
                D = P - value;
                // Uses world up (0,1,0); R becomes zero when D is vertical.
                R = Vector3.CrossProduct(new Vector3(0, 1, 0), D);
                U = Vector3.CrossProduct(D, R);
                R.Normalize();
                U.Normalize();
                D.Normalize();
            }
        }

        public FirstPersonCamera() {
            Reset(new Vector3(0, 0, 0), new Vector3(0, 0, -1), new Vector3(0, 1, 0));
        }

        public FirstPersonCamera(Vector3 eye, Vector3 center, Vector3 up) {
            Reset(eye, center, up);
        }
/**
 * The player or the camera is represented as a frame of reference at point P and 
 * consisting of mutually prependicular axes (R, U, D).
 */

        public FirstPersonCamera(float eyeX, float eyeY, float eyeZ, float centerX, float centerY, float centerZ, float upX, float upY, float upZ)
        {
            md2 = new MyMd2("Rifle.md2", 0f, 0f, 0f);
            md2.LoadTextures("Rifle.bmp");
            Reset(eyeX, eyeY, eyeZ, centerX, centerY, centerZ, upX, upY, upZ);
        }

    /**
     * Calculate a new frame of reference for the player (or camera) given that the player 
     * is at the point 'eye', staring at the point 'center', and tilting his head so the up direciton is pointing at 'up'
     * 
     * @param eye The position of the player
     * @param center The position the player is staring at
     * @param up The up direction
     */
        public void Reset(Vector3 eye, Vector3 center, Vector3 up) {
            P = eye;
            // D points from the target back to the eye, so the view direction is -D.
            D = eye - center;
            R = Vector3.CrossProduct(up, D);
            // U is re-derived from D and R, so the frame stays perpendicular even when up is not
            // perpendicular to D.
            U = Vector3.CrossProduct(D, R);
            R.Normalize();
            U.Normalize();
            D.Normalize();
        }

        public void Reset(float eyeX, float eyeY, float eyeZ, float centerX, float centerY, float centerZ, float upX, float upY, float upZ) {
            Vector3 eye = new Vector3(eyeX, eyeY, eyeZ);
            Vector3 center = new Vector3(centerX, centerY, centerZ);
            Vector3 up = new Vector3(upX, upY, upZ);
            Reset(eye, center, up);
        }
        void initGuns()
        {
            OGL.init();
        }
        void DrawGuns()
        {
            OGL.drawFilled();
            OGL.drawSmooth();
            OGL.drawTextured(true);
            OGL.drawLights(true);
            OGL.setColor(1, 1, 1);
            OGL.setAnim(OGL.m1.animationPool[0].getName());
        }
        public void Rise()
        {
            // Each call adds 0.004, so the rise lasts about five frames before the fall starts on
            // the same frame.
            jump += 0.004;
            if (jump >= 0.02)
            {
                isJumping = false;
                isFalling = true;
                Fall();
            }   
        }
        public void Jump()
        {
            isJumping = true;
        }
        public void Fall()
        {
            // Falling ends once jump drops to -0.008, slightly below the start height of 0.
            if (jump <= -0.008)
                isFalling = false;
            if (isFalling)
                jump -= 0.004;
        }
        public void DrawRifle()
        {
           
            Gl.glPushMatrix();                                                      
            md2.RenderMD2Model();
            Gl.glPopMatrix();
        }
        public void Tellgl()
        {

            // The rifle is drawn before the camera matrix is multiplied in, so it stays fixed in
            // eye space and follows the view.
            Gl.glPushMatrix();
            if (isJumping)
            {
                Rise();
                // The jump sets absolute height, overwriting any vertical movement; height is jump
                // times 90, so the 0.02 peak is 1.8 units.
                P.Y = (float)jump * 90;
            }
            else if (isFalling)
            {
                Fall();
                // On the landing frame Fall clears isFalling, so height snaps to 0 instead of
                // going to -0.008 * 90.
                P.Y = isFalling ? (float)jump * 90 : 0;
            }
            else if (!isFalling && !isJumping)
                jump = 0;
            Gl.glTranslatef(0, -0.01f, -0.07f);

            Gl.glRotatef(-90.0f, 1.0f, 0.0f, 0.0f);
            Gl.glRotatef(10.0f, 0.0f, 0.0f, 1.0f);
            Gl.glScaled(0.0009d, 0.0009d, 0.0009d);
            md2.RenderMD2Model();
            Gl.glPopMatrix();
            float[] m = new float[16];
            // Column-major view matrix for glMultMatrixf: the rows are R, U and D, and the last
            // column moves P to the origin via minus its dot product with each axis.
            m[0] = R.X; m[4] = R.Y; m[8] = R.Z; m[12] = -Vector3.DotProduct(P, R);
            m[1] = U.X; m[5] = U.Y; m[9] = U.Z; m[13] = -Vector3.DotProduct(P, U);
            m[2] = D.X; m[6] = D.Y; m[10] = D.Z; m[14] = -Vector3.DotProduct(P, D);
            m[3] = 0; m[7] = 0; m[11] = 0; m[15] = 1;
            Gl.glMultMatrixf(m);
        }
    /**
     * Move the camera along its own axes, the camera slides on the image plane.
     */
        public void Slide(float stepR, float stepU, float stepD) {
            P += stepR * R;
            P += stepU * U;
            P += stepD * D;
        }

        /**
         * Rotate the player counter-clock wise v (degrees) about the up vector (=> the player heads right/left-ways).
         * The rotation takes place on the horizontal plane
         * 
         * @param angleDegrees the rotation angle (in terms of degree)
         */
        public void Yaw(float angleDegrees) {
            float angle = Math2.ToRadians(angleDegrees);
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            // Both new axes are built from the old values before assigning, so the rotation stays
            // orthonormal.
            Vector3 tD = c * D + s * R;
            Vector3 tR = -s * D + c * R;
            D = tD;
            R = tR;
        }
        /// <summary>
        /// Returns the yawed D without changing the camera.
        /// </summary>
        public Vector3 YawTmp(float angleDegrees)
        {
            float angle = Math2.ToRadians(angleDegrees);
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            Vector3 tD = c * D + s * R;
            return tD;
        }
        /**
         * Rotate the player counter-clock wise v (degrees) about the right vector (=> the player tilts head up/down).
         * The rotation takes place on a vertical plane
         * 
         * @param angleDegrees the rotation angle (in terms of degree)
         */
        public void Pitch(float angleDegrees) {
            float angle = Math2.ToRadians(angleDegrees);
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            Vector3 tU = c * U + s * D;
            Vector3 tD = -s * U + c * D;
            U = tU;
            D = tD;
        }

        /**
         * Rotate the player counter-clock wise v (degrees) about the view vector (=> the player tilts head left/right-ways).
         * The rotation takes place on a tilt plane
         * 
         * @param angleDegrees the rotation angle (in terms of degree)
         */
        public void Roll(float angleDegrees) {
            float angle = Math2.ToRadians(angleDegrees);
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            Vector3 tR = c * R + s * U;
            Vector3 tU = -s * R + c * U;
            R = tR;
            U = tU;
        }

        public void MoveForward(float dist) {
            // Moves against D and only in X and Z, so height is kept; when pitched the step
            // shrinks, e.g. at 60 degrees pitch a dist of 1 moves 0.5.
            P.X -= dist * D.X;
            P.Z -= dist * D.Z;
        }

        public void MoveBackward(float dist) {
            P.X += dist * D.X;
            P.Z += dist * D.Z;
        }

        public void MoveRight(float dist) {
            P.X += dist * R.X;
            P.Z += dist * R.Z;
        }

        public void MoveLeft(float dist) {
            P.X -= dist * R.X;
            P.Z -= dist * R.Z;
        }

        public void MoveUpward(float dist) {
            P += dist * U;
        }

        public void MoveDownward(float dist) {
            P -= dist * U;
        }
    }
}

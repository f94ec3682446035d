/*
 * Loads, animates and draws MD2 models with OpenGL. It also provides bounding spheres for
 * collision tests, enemies built from four MD2 parts, and straight-line projectiles. MyMd2 reads a
 * mesh through Mesh.loadMD2 and uploads one bitmap as its texture. It draws a frame either as a
 * triangle list or as strips and fans, blending frame n toward n+1. It has two independent
 * animation paths: renderAnimation steps the frame once per call, while UpdateModels advances by
 * wall-clock time for RenderMD2Model. Opponents draws its four parts under one shared matrix, and
 * Ammo moves a fixed step along a unit direction on each Translate call.
 */
using System;
using Tao.OpenGl;

namespace MyShooter
{
    public class MyMd2
    {
        /// <summary>
        /// Loaded model data (frames, triangles, texture coordinates, animation ranges and GL
        /// command lists), read by every render method.
        /// </summary>
        private Mesh _mesh;
        /// <summary>
        /// Current key frame. renderAnimation overwrites it with the result of Animate, and
        /// UpdateModels advances it by time, so the two animation paths share this index.
        /// </summary>
        private int currFrameIndex;
        private int nextFrameIndex;
        /// <summary>
        /// Fraction of the way from currFrameIndex to nextFrameIndex used by RenderMD2Model.
        /// UpdateModels adds elapsed time to it and moves its whole part into the frame indices.
        /// </summary>
        private float tweenFactor;
        /// <summary>
        /// DateTime.MinValue means no update has happened yet, so the first UpdateModels call only
        /// records the time.
        /// </summary>
        private DateTime _prevFrameTime;

        private float _modelX;
        private float _modelY;
        private float _modelZ;

        /// <summary>
        /// Animation range used by UpdateModels, set through the Startanime and Endanime
        /// properties.
        /// </summary>
        private int _endanime;
        private int _startanime;

        private string _PersonTextureFileName = "";
        /// <summary>
        /// OpenGL texture name bound before drawing. It stays 0 until LoadTextures runs.
        /// </summary>
        uint texturePersonID;
        /// <summary>
        /// Blend factor for renderAnimation. Animate raises it by 0.01 per call and resets it to 0
        /// once it passes 1, so it cycles roughly every hundred calls.
        /// </summary>
        private float interp;

        /// <summary>
        /// The parameter hides the field of the same name. Only the resulting texture ID is kept.
        /// </summary>
        public void LoadTextures(string _PersonTextureFileName)
        {
            texturePersonID = LoadTexture(_PersonTextureFileName);
        }

        /// <summary>
        /// Needs a current OpenGL context, because it creates and fills a GL texture object from
        /// the image file and returns its name.
        /// </summary>
        public static uint LoadTexture(string fileName)
        {
            uint texture;
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(fileName);
            System.Drawing.Imaging.BitmapData imageData;
            System.Drawing.Rectangle imageLockArea = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
            // The pixels are locked as 24 bits per pixel, so each row holds three bytes per pixel
            // in blue, green, red order.
            imageData = image.LockBits(imageLockArea, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Gl.glGenTextures(1, out texture);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texture);
            Gl.glTexEnvf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_REPLACE);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            // GL_BGR_EXT matches the byte order of the locked bitmap. Bitmap rows are padded to a
            // multiple of four bytes, which fits OpenGL's default unpack alignment of four, so odd
            // widths still upload row by row.
            Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGB8, image.Width, image.Height, 0, Gl.GL_BGR_EXT, Gl.GL_UNSIGNED_BYTE, imageData.Scan0);

            // glTexImage2D has already copied the pixels into OpenGL, so the bitmap can be
            // unlocked and released here.
            image.UnlockBits(imageData);
            image.Dispose();
            return texture;
        }

        /// <summary>
        /// Called by Opponents.Die. It empties the animation, frame, triangle and
        /// texture-coordinate pools, and leaves glCommandPool as it is.
        /// </summary>
        public void clearMesh()
        {
            _mesh.animationPool.Clear();
            _mesh.framePool.Clear();
            _mesh.trianglePool.Clear();
            _mesh.texcoordPool.Clear();
        }


        /// <summary>
        /// Returns a rectangle covering the whole image. LoadTexture builds the same rectangle
        /// inline.
        /// </summary>
        public static System.Drawing.Rectangle GetImageRectangle(System.Drawing.Bitmap image)
        {
            return new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
        }

        /// <summary>
        /// Loads the mesh but not the texture, so LoadTextures must follow before drawing.
        /// </summary>
        public MyMd2(string path, float modelX, float modelY, float modelZ)
        {
            _mesh = new Mesh();
            _mesh.loadMD2(path);
            // For a one-frame mesh this gives Math.Min(1, 0) = 0, so both key frames are the same
            // frame.
            nextFrameIndex = Math.Min(1, _mesh.framePool.Count - 1);
            tweenFactor = 0;
            currFrameIndex = 0;
            _prevFrameTime = DateTime.MinValue;
            _modelX = modelX;
            _modelY = modelY;
            _modelZ = modelZ;
        }

        /// <summary>
        /// Looks up the named range through findAnim, advances currFrameIndex by one, and draws
        /// through the strip path.
        /// </summary>
        public void renderAnimation(string anim)
        {
            Range rng = _mesh.animationPool[_mesh.findAnim(anim)];
            currFrameIndex = Animate(rng.getStart(), rng.getEnd(), currFrameIndex);
            renderFrameItp(currFrameIndex, interp, true);
        }

        /// <summary>
        /// Returns the next frame inside [start, end). For example, with start 40 and end 45, frame
        /// 44 becomes 45, which is not below end, so 40 is returned. Frame 3 becomes 4, which is
        /// below start, so it also jumps to 40.
        /// </summary>
        public int Animate(int start, int end, int frame)
        {
            //animate the next int frame
            frame++;

            //update interpolation
            interp += 0.01F;
            if (interp > 1.0F)
            {
                interp = 0.0F;
            }

            //there can be wraparound
            if (frame < start || frame >= end)
                frame = start;

            return frame;
        }

        //frame rendering routine
        public void renderFrame(int n, bool strips)
        {
            // Draws frame n without blending. The triangle-list path takes texture coordinates
            // from texcoordPool through each triangle's indices, and takes the normal and position
            // from frame n.
            int vertIndex0, vertIndex1, vertIndex2;
            int texcoIndex0, texcoIndex1, texcoIndex2;
            int i, j;

            //render triangles
            if (!strips)
            {
                Gl.glFrontFace(Gl.GL_CCW);
                Gl.glBegin(Gl.GL_TRIANGLES);
                // Each triangle emits its A, B and C corners in that order. That order, together
                // with the counter-clockwise front-face setting, decides which side counts as
                // front.
                for (i = 0; i < _mesh.trianglePool.Count; i++)
                {
                    for (j = 0; j < 3; j++)
                    {
                        if (j == 0)
                        {
                            vertIndex0 = _mesh.trianglePool[i].getA();
                            texcoIndex0 = _mesh.trianglePool[i].getTA();
                            Gl.glTexCoord2f(_mesh.texcoordPool[texcoIndex0].getU(), _mesh.texcoordPool[texcoIndex0].getV());
                            Gl.glNormal3f(_mesh.framePool[n].normalsPool[vertIndex0].getX(), _mesh.framePool[n].normalsPool[vertIndex0].getY(), _mesh.framePool[n].normalsPool[vertIndex0].getZ());
                            Gl.glVertex3f(_mesh.framePool[n].vertexPool[vertIndex0].getX(), _mesh.framePool[n].vertexPool[vertIndex0].getY(), _mesh.framePool[n].vertexPool[vertIndex0].getZ());
                        }

                        if (j == 1)
                        {
                            vertIndex1 = _mesh.trianglePool[i].getB();
                            texcoIndex1 = _mesh.trianglePool[i].getTB();
                            Gl.glTexCoord2f(_mesh.texcoordPool[texcoIndex1].getU(), _mesh.texcoordPool[texcoIndex1].getV());
                            Gl.glNormal3f(_mesh.framePool[n].normalsPool[vertIndex1].getX(), _mesh.framePool[n].normalsPool[vertIndex1].getY(), _mesh.framePool[n].normalsPool[vertIndex1].getZ());
                            Gl.glVertex3f(_mesh.framePool[n].vertexPool[vertIndex1].getX(), _mesh.framePool[n].vertexPool[vertIndex1].getY(), _mesh.framePool[n].vertexPool[vertIndex1].getZ());
                        }

                        if (j == 2)
                        {
                            vertIndex2 = _mesh.trianglePool[i].getC();
                            texcoIndex2 = _mesh.trianglePool[i].getTC();
                            Gl.glTexCoord2f(_mesh.texcoordPool[texcoIndex2].getU(), _mesh.texcoordPool[texcoIndex2].getV());
                            Gl.glNormal3f(_mesh.framePool[n].normalsPool[vertIndex2].getX(), _mesh.framePool[n].normalsPool[vertIndex2].getY(), _mesh.framePool[n].normalsPool[vertIndex2].getZ());
                            Gl.glVertex3f(_mesh.framePool[n].vertexPool[vertIndex2].getX(), _mesh.framePool[n].vertexPool[vertIndex2].getY(), _mesh.framePool[n].vertexPool[vertIndex2].getZ());
                        }
                    }
                }
                Gl.glEnd();
            }
            else//render triangle strips and fans
            {
                Gl.glFrontFace(Gl.GL_CW);
                for (i = 0; i < _mesh.glCommandPool.Count; i++)
                {

                    // The command type from the mesh picks the primitive: 1 begins a strip, 2
                    // begins a fan.
                    if (_mesh.glCommandPool[i].getType() == 1)
                    {//start gl strip rendering
                        Gl.glBegin(Gl.GL_TRIANGLE_STRIP);
                    }
                    if (_mesh.glCommandPool[i].getType() == 2)
                    {//start gl fan rendering
                        Gl.glBegin(Gl.GL_TRIANGLE_FAN);
                    }

                    for (j = 0; j < _mesh.glCommandPool[i].packets.Count; j++)
                    {
                        // Each packet carries its own u and v, and its vertex index selects both
                        // the position and the normal in frame n.
                        Vertex vertex = _mesh.framePool[n].vertexPool[_mesh.glCommandPool[i].packets[j].getVertex()];
                        Vector3 normal = _mesh.framePool[n].normalsPool[_mesh.glCommandPool[i].packets[j].getVertex()];

                        Gl.glTexCoord2f(_mesh.glCommandPool[i].packets[j].getU(), _mesh.glCommandPool[i].packets[j].getV());
                        Gl.glNormal3f(normal.getX(), normal.getY(), normal.getZ());
                        Gl.glVertex3f(vertex.getX(), vertex.getY(), vertex.getZ());
                    }
                    Gl.glEnd();
                }
            }
        }

        //frame rendering with linear interpolation
        public void renderFrameItp(int n, float interp, bool strips)
        {
            // Texturing is enabled and the model's texture bound before either branch runs. It is
            // disabled again at the end, so the enabled state does not outlast this call.
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texturePersonID);

            //n can't be last frame
            if (n < (_mesh.framePool.Count - 1))
            {
                int vertIndex0, vertIndex1, vertIndex2;
                int texcoIndex0, texcoIndex1, texcoIndex2;
                int i, j;
                // These two objects are reused for every vertex. Each value is passed to OpenGL as
                // plain floats before the next overwrite.
                Vertex vnt = new Vertex();
                Vector3 normal = new Vector3();

                if (!strips)
                {
                    //render triangles
                    Gl.glFrontFace(Gl.GL_CCW);
                    Gl.glBegin(Gl.GL_TRIANGLES);

                    for (i = 0; i < _mesh.trianglePool.Count; i++)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            if (j == 0)
                            {
                                vertIndex0 = _mesh.trianglePool[i].getA();
                                // Linear blend a + interp * (b - a). For example, x = 2 in frame
                                // n, x = 6 in frame n + 1 and interp 0.25 give 2 + 0.25 * 4 = 3.
                                vnt.setXYZ(_mesh.framePool[n].vertexPool[vertIndex0].getX() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex0].getX() - _mesh.framePool[n].vertexPool[vertIndex0].getX()),
                                _mesh.framePool[n].vertexPool[vertIndex0].getY() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex0].getY() - _mesh.framePool[n].vertexPool[vertIndex0].getY()),
                                _mesh.framePool[n].vertexPool[vertIndex0].getZ() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex0].getZ() - _mesh.framePool[n].vertexPool[vertIndex0].getZ())
                                );

                                normal.setX(_mesh.framePool[n].normalsPool[vertIndex0].getX() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex0].getX() - _mesh.framePool[n].normalsPool[vertIndex0].getX()));
                                normal.setY(_mesh.framePool[n].normalsPool[vertIndex0].getY() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex0].getY() - _mesh.framePool[n].normalsPool[vertIndex0].getY()));
                                normal.setZ(_mesh.framePool[n].normalsPool[vertIndex0].getZ() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex0].getZ() - _mesh.framePool[n].normalsPool[vertIndex0].getZ()));

                                // The normal and texture coordinate must be set before glVertex3f,
                                // because the vertex call takes the current normal and texture
                                // coordinate.
                                Gl.glNormal3f(normal.getX(), normal.getY(), normal.getZ());

                                texcoIndex0 = _mesh.trianglePool[i].getTA();
                                Gl.glTexCoord2f(_mesh.texcoordPool[texcoIndex0].getU(), _mesh.texcoordPool[texcoIndex0].getV());
                                Gl.glVertex3f(vnt.getX(), vnt.getY(), vnt.getZ());
                            }

                            if (j == 1)
                            {
                                vertIndex1 = _mesh.trianglePool[i].getB();
                                vnt.setXYZ(_mesh.framePool[n].vertexPool[vertIndex1].getX() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex1].getX() - _mesh.framePool[n].vertexPool[vertIndex1].getX()),
                                _mesh.framePool[n].vertexPool[vertIndex1].getY() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex1].getY() - _mesh.framePool[n].vertexPool[vertIndex1].getY()),
                                _mesh.framePool[n].vertexPool[vertIndex1].getZ() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex1].getZ() - _mesh.framePool[n].vertexPool[vertIndex1].getZ())
                                );

                                normal.setX(_mesh.framePool[n].normalsPool[vertIndex1].getX() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex1].getX() - _mesh.framePool[n].normalsPool[vertIndex1].getX()));
                                normal.setY(_mesh.framePool[n].normalsPool[vertIndex1].getY() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex1].getY() - _mesh.framePool[n].normalsPool[vertIndex1].getY()));
                                normal.setZ(_mesh.framePool[n].normalsPool[vertIndex1].getZ() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex1].getZ() - _mesh.framePool[n].normalsPool[vertIndex1].getZ()));

                                Gl.glNormal3f(normal.getX(), normal.getY(), normal.getZ());

                                texcoIndex1 = _mesh.trianglePool[i].getTB();
                                Gl.glTexCoord2f(_mesh.texcoordPool[texcoIndex1].getU(), _mesh.texcoordPool[texcoIndex1].getV());
                                Gl.glVertex3f(vnt.getX(), vnt.getY(), vnt.getZ());
                            }

                            if (j == 2)
                            {
                                vertIndex2 = _mesh.trianglePool[i].getC();
                                vnt.setXYZ(_mesh.framePool[n].vertexPool[vertIndex2].getX() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex2].getX() - _mesh.framePool[n].vertexPool[vertIndex2].getX()),
                                _mesh.framePool[n].vertexPool[vertIndex2].getY() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex2].getY() - _mesh.framePool[n].vertexPool[vertIndex2].getY()),
                                _mesh.framePool[n].vertexPool[vertIndex2].getZ() + interp * (_mesh.framePool[n + 1].vertexPool[vertIndex2].getZ() - _mesh.framePool[n].vertexPool[vertIndex2].getZ())
                                );

                                normal.setX(_mesh.framePool[n].normalsPool[vertIndex2].getX() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex2].getX() - _mesh.framePool[n].normalsPool[vertIndex2].getX()));
                                normal.setY(_mesh.framePool[n].normalsPool[vertIndex2].getY() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex2].getY() - _mesh.framePool[n].normalsPool[vertIndex2].getY()));
                                normal.setZ(_mesh.framePool[n].normalsPool[vertIndex2].getZ() + interp * (_mesh.framePool[n + 1].normalsPool[vertIndex2].getZ() - _mesh.framePool[n].normalsPool[vertIndex2].getZ()));

                                Gl.glNormal3f(normal.getX(), normal.getY(), normal.getZ());

                                texcoIndex2 = _mesh.trianglePool[i].getTC();
                                Gl.glTexCoord2f(_mesh.texcoordPool[texcoIndex2].getU(), _mesh.texcoordPool[texcoIndex2].getV());
                                Gl.glVertex3f(vnt.getX(), vnt.getY(), vnt.getZ());
                            }
                        }
                    }
                    Gl.glEnd();
                }
                else
                    //render triangle strips and fans
                {
                    // The strip and fan branch reads only frame n, so interp does not change what
                    // this branch draws.
                    Gl.glFrontFace(Gl.GL_CW);
                    for (i = 0; i < _mesh.glCommandPool.Count; i++)
                    {

                        if (_mesh.glCommandPool[i].getType() == 1)
                        {
                            Gl.glBegin(Gl.GL_TRIANGLE_STRIP);
                        }
                        if (_mesh.glCommandPool[i].getType() == 2)
                        {
                            Gl.glBegin(Gl.GL_TRIANGLE_FAN);
                        }

                        for (j = 0; j < _mesh.glCommandPool[i].packets.Count; j++)
                        {
                            Vertex vertex = _mesh.framePool[n].vertexPool[_mesh.glCommandPool[i].packets[j].getVertex()];
                            Vector3 normal1 = _mesh.framePool[n].normalsPool[_mesh.glCommandPool[i].packets[j].getVertex()];

                            Gl.glTexCoord2f(_mesh.glCommandPool[i].packets[j].getU(), _mesh.glCommandPool[i].packets[j].getV());
                            Gl.glNormal3f(normal1.getX(), normal1.getY(), normal1.getZ());
                            Gl.glVertex3f(vertex.getX(), vertex.getY(), vertex.getZ());
                        }
                        Gl.glEnd();
                    }
                }
            }
            else //don't interpolate
            {
                renderFrame(n, strips);
            }
            Gl.glDisable(Gl.GL_TEXTURE_2D);
        }
        /*------------------------------
         SET and GET methods
         ------------------------------*/
        public int Startanime
        {
            // Frame that UpdateModels restarts at when the range wraps.
            get { return _startanime; }
            set { _startanime = value; }
        }
        public int Endanime
        {
            // UpdateModels restarts at Startanime once the next frame index equals this value
            // exactly, or once the current frame is already past it.
            get { return _endanime; }
            set { _endanime = value; }
        }
        public DateTime PrevFrameTime
        {
            // Setting this back to DateTime.MinValue makes the next UpdateModels call only record
            // the time.
            get { return _prevFrameTime; }
            set { _prevFrameTime = value; }
        }
        public int NextFrameIndex
        {
            get { return nextFrameIndex; }
            set { nextFrameIndex = value; }
        }
        public int CurrFrameIndex
        {
            get { return currFrameIndex; }
            set { currFrameIndex = value; }
        }

        //--------------------------------
        //render mesh
        //--------------------------------
        public void RenderMD2Model()
        {
            // get the two key frames
            Frame KeyFrame0 = _mesh.framePool[currFrameIndex];
            // Draws a triangle list that blends each corner from currFrameIndex toward
            // nextFrameIndex by tweenFactor through Tween. It is meant to follow UpdateModels,
            // which moves those three values.
            Frame KeyFrame1 = _mesh.framePool[nextFrameIndex];

            Gl.glEnable(Gl.GL_TEXTURE_2D);

            Gl.glTexEnvf(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_REPLACE);
            Gl.glPushMatrix();

            Gl.glBindTexture(Gl.GL_TEXTURE_2D, texturePersonID);

            int numTriangles = _mesh.trianglePool.Count;
            Gl.glBegin(Gl.GL_TRIANGLES);
            // Reused for each triangle. GetVertexList and GetTextureCoordinateList fill slots 0 to
            // 2 in A, B, C order.
            int[] vertexIndices = new int[3];
            int[] texCoordIndices = new int[3];
            for (int i = 0; i < numTriangles; i++)
            {
                Triangle triangle = _mesh.trianglePool[i];

                GetVertexList(triangle, vertexIndices);
                GetTextureCoordinateList(triangle, texCoordIndices);

                for (int j = 0; j < 3; j++)
                {

                    int vertexIndex = vertexIndices[j];
                    int texCoordIndex = texCoordIndices[j];

                    Gl.glTexCoord2f(_mesh.texcoordPool[texCoordIndex].getU(), _mesh.texcoordPool[texCoordIndex].getV());

                    Vector3 vec1 = GetVector(KeyFrame0.vertexPool[vertexIndex]);
                    Vector3 vec2 = GetVector(KeyFrame1.vertexPool[vertexIndex]);

                    // Both position and normal are blended with the same factor, so lighting
                    // follows the moving surface.
                    Vector3 v = Tween(tweenFactor, vec1, vec2);
                    Vector3 n = Tween(tweenFactor, KeyFrame0.normalsPool[vertexIndex], KeyFrame1.normalsPool[vertexIndex]);

                    GlNormal(n);
                    GlVertex(v);
                }
            }
            Gl.glEnd();
            Gl.glPopMatrix();
            Gl.glDisable(Gl.GL_TEXTURE_2D);
        }

        public Vector3 VectorScale(float s, Vector3 v)
        {

            return new Vector3(s * v.getX(), s * v.getY(), s * v.getZ());
        }

        public Vector3 VectorAdd(Vector3 u, Vector3 v)
        {
            return new Vector3(u.getX() + v.getX(), u.getY() + v.getY(), u.getZ() + v.getZ());
        }
        public Vector3 GetVector(Vertex vertex)
        {
            return new Vector3(vertex.getX(), vertex.getY(), vertex.getZ());
        }
        public void GlVertex(Vector3 v)
        {
            Gl.glVertex3f(v.getX(), v.getY(), v.getZ());
        }
        public void GlNormal(Vector3 v)
        {
            Gl.glNormal3f(v.getX(), v.getY(), v.getZ());
        }
        /// <summary>
        /// Computes (1 - t) * v1 + t * v2. For example, t = 0.25, v1.x = 2 and v2.x = 6 give 1.5 +
        /// 1.5 = 3, the same result as the inline blend in renderFrameItp.
        /// </summary>
        public Vector3 Tween(float t, Vector3 v1, Vector3 v2)
        {
            return VectorAdd(VectorScale(1f - t, v1), VectorScale(t, v2));
        }


        /// <summary>
        /// The caller supplies an array of at least three slots, which is overwritten in TA, TB, TC
        /// order.
        /// </summary>
        public void GetTextureCoordinateList(Triangle tri, Int32[] texcoordIndices)
        {
            texcoordIndices[0] = tri.getTA();
            texcoordIndices[1] = tri.getTB();
            texcoordIndices[2] = tri.getTC();
        }
        public void GetVertexList(Triangle tri, Int32[] verticesIndices)
        {
            verticesIndices[0] = tri.getA();
            verticesIndices[1] = tri.getB();
            verticesIndices[2] = tri.getC();
        }
        public void UpdateModels()
        {
            // The first call only records the time. Later calls measure the time since the
            // previous call.
            if (_prevFrameTime == DateTime.MinValue)
                _prevFrameTime = System.DateTime.Now;
            else
            {
                DateTime tmp = System.DateTime.Now;
                float elapsedsec = (float)(tmp - _prevFrameTime).TotalSeconds;

                float secondsPerFrame = 1.0F / 3.0F;
                // Three frames per second. For example, 0.5 seconds elapsed on a tweenFactor of
                // 0.2 gives 0.2 + 1.5 = 1.7.
                tweenFactor += elapsedsec / secondsPerFrame;

                // A value of exactly 1.0 does not advance. The frame steps only after the factor
                // passes 1.
                if (tweenFactor > 1.0f)
                {
                    // Reached when the current frame lies beyond Endanime, for example after the
                    // range moves to earlier frames. Both indices restart at the range start, and
                    // tweenFactor is left unchanged.
                    if (CurrFrameIndex > Endanime)
                    {
                        CurrFrameIndex = Startanime;
                        NextFrameIndex = Startanime + 1;
                    }

                    else
                    {
                        // The whole part moves the frames and the fraction stays. With 1.7, both
                        // indices step by 1 and tweenFactor becomes 0.7.
                        int advance = (int)tweenFactor;
                        tweenFactor -= advance;

                        CurrFrameIndex += advance;
                        NextFrameIndex += advance;

                        // The modulo keeps both indices inside framePool even when the step runs
                        // off the end.
                        CurrFrameIndex = CurrFrameIndex % (_mesh.framePool.Count);
                        NextFrameIndex = NextFrameIndex % (_mesh.framePool.Count);

                        // With Startanime 0 and Endanime 5, indices 3 and 4 step to 4 and 5, then
                        // restart at 0 and 1. Frame 5 is never blended toward, and the check
                        // matches equality only.
                        if (nextFrameIndex == Endanime)
                        {

                            currFrameIndex = Startanime;
                            NextFrameIndex = Startanime + 1;
                        }
                    }
                }
                // Recorded on every call after the first, so the next elapsed time starts here.
                _prevFrameTime = tmp;
            }
        }
    }
    /// <summary>
    /// Sphere for overlap tests. Its center moves with Translate, Scale and Rotate, and its radius
    /// changes only through Scale.
    /// </summary>
    public class BoundingSphere
    {
        public Vector3 Center;
        public float R;

        /// <summary>
        /// A null center is replaced by the origin, so Center is never null after construction.
        /// </summary>
        public BoundingSphere(Vector3 center, float r)
        {
            if (center == null)
                Center = new Vector3();
            else
                Center = center;
            R = r;
        }

        public static BoundingSphere FromSphere(float r)
        {
            return new BoundingSphere(new Vector3(0.0f, 0.0f, 0.0f), r);
        }

        /// <summary>
        /// The radius grows linearly with size, and the sphere is centered at the origin.
        /// </summary>
        public static BoundingSphere FromTeapot(float size)
        {
            return new BoundingSphere(new Vector3(0.0f, 0.0f, 0.0f), 1.65f * size);
        }

        /// <summary>
        /// The center sits halfway up the z axis, and the radius reaches the base rim. For example,
        /// base radius 3 and height 8 give center (0, 0, 4) and radius sqrt(9 + 16) = 5, which also
        /// covers the apex 4 units away.
        /// </summary>
        public static BoundingSphere FromCone(float baseRadius, float height)
        {
            float r = (float)Math.Sqrt(Sqr(baseRadius) + Sqr(height /2.0f));
            Vector3 center = new Vector3(0.0f, 0.0f, height / 2.0f);
            return new BoundingSphere(center, r);
        }

        /// <summary>
        /// The sum of the two radii covers the ring's outer edge from the origin.
        /// </summary>
        public static BoundingSphere FromTorus(float innerR, float outerR)
        {
            return new BoundingSphere(new Vector3(0.0f, 0.0f, 0.0f), innerR + outerR);
        }

        public static float Sqr(float x)
        {
            return x * x;
        }

        public static Vector3 ScaleVector(float sx, float sy, float sz, Vector3 v)
        {
            return new Vector3(sx * v.X, sy * v.Y, sz * v.Z);
        }

        public void Translate(float dx, float dy, float dz)
        {
            Translate(new Vector3(dx, dy, dz));
        }

        public void Translate(Vector3 t)
        {
            Center += t;
        }

        /// <summary>
        /// The center scales per axis, and the radius scales by the largest absolute factor. For
        /// example, factors (2, -3, 0.5) turn radius 1 into 3.
        /// </summary>
        public void Scale(float sx, float sy, float sz)
        {
            Center = ScaleVector(sx, sy, sz, Center);
            float m = Math.Max(Math.Abs(sx), Math.Max(Math.Abs(sy), Math.Abs(sz)));
            R *= m; // scale the radius by no more than any of the axes. This will envelop the scaled object (but sometimes too well!)
        }

        /// <summary>
        /// Rotates only the center about an axis through the origin, using Vector3.RotateVector.
        /// The radius does not change.
        /// </summary>
        public void Rotate(float angle, float axisX, float axisY, float axisZ)
        {
            Vector3 Axis = new Vector3(axisX, axisY, axisZ);
            Center = Vector3.RotateVector(Center, angle, Axis);
        }

        /// <summary>
        /// Uses a strict comparison, so spheres that only touch do not collide. For example,
        /// centers 5 apart with radii 2 and 3 give false.
        /// </summary>
        public bool CollidesWith(BoundingSphere otherSphere)
        {
            return (Center - otherSphere.Center).Magnitude < R + otherSphere.R;
        }

        /// <summary>
        /// Draws a wireframe with 10 slices and 10 stacks at Center. The push and pop leave the
        /// caller's matrix as it was.
        /// </summary>
        public void Render()
        {
            Gl.glPushMatrix();
            Gl.glTranslatef(Center.X, Center.Y, Center.Z);
            Tao.FreeGlut.Glut.glutWireSphere(R, 10, 10);
            Gl.glPopMatrix();
        }
    }
    public class Opponents
    {
        /// <summary>
        /// Ground position. Nothing in this class assigns yaxis, so it stays 0.
        /// </summary>
        private double xaxis = 0;
        private double yaxis = 0;
        private double zaxis = 0;
        /// <summary>
        /// Point the model turns toward in BillBoarding. It is set by the five-argument constructor
        /// or by LookAt.
        /// </summary>
        private Vector3 _lookat;
        /// <summary>
        /// Starts at 100 in the five-argument constructor. Draw tests it for 0.
        /// </summary>
        public int Health;
        private MyMd2 body;
        private MyMd2 head;
        private MyMd2 weapon;
        private MyMd2 muzzleFlash;
        /// <summary>
        /// Animation name looked up by each part's renderAnimation: "fire" at first, and "die" once
        /// PlayDeath runs.
        /// </summary>
        private String Animation;
        public bool hasHealthPack;
        public double interval = 0;
        public DateTime lastfire = new DateTime();
        /// <summary>
        /// Death countdown, decreased once per PlayDeath call.
        /// </summary>
        private int timer = 500;
        public Opponents(double x, double z)
        {
           xaxis = x;
           zaxis = z;
           LoadObjects(); 
        }
        public Opponents(double x, double z, Vector3 LookAt, double fireinterval, bool _hasHealthPack)
        {
            _lookat = LookAt;
            xaxis = x;
            zaxis = z;
            interval = fireinterval;
            Health = 100;
            Animation = "fire";
            hasHealthPack = _hasHealthPack;
            LoadObjects();
        }
        /// <summary>
        /// Loads four separate models with their own textures. They need a current OpenGL context,
        /// because LoadTexture calls OpenGL.
        /// </summary>
        public void LoadObjects()
        {
            body = new MyMd2("Models/Chaingunner/chaingunner_body.md2", 0.0f, 0.0f, 0.0f);
            body.LoadTextures("Models/Chaingunner/Textures/chaingunner_body.png");

            head = new MyMd2("Models/Chaingunner/chaingunner_head.md2", 0.0f, 0.0f, 0.0f);
            head.LoadTextures("Models/Chaingunner/Textures/chaingunner_head1.png");

            weapon = new MyMd2("Models/Chaingunner/chaingunner_weapon.md2", 0.0f, 0.0f, 0.0f);
            weapon.LoadTextures("Models/Chaingunner/Textures/chaingunner_weapon.png");

            muzzleFlash = new MyMd2("Models/Chaingunner/chaingunner_mf.md2", 0.0f, 0.0f, 0.0f);
            muzzleFlash.LoadTextures("Models/Chaingunner/Textures/chaingunner_mf0.png");
        }
        public void Move()
        {
        }
        /// <summary>
        /// Starting from 500, the first 500 calls return false and count the timer down to 0, and
        /// call 501 clears the meshes and returns true. The push and pop enclose no drawing, so
        /// only the animation switch and countdown have an effect.
        /// </summary>
        public bool PlayDeath()
        {
            if (timer <= 0)
            {
                Die();
                return true;
            }
            else
            {
                Gl.glPushMatrix();
                Gl.glRotated(-90, 1, 0, 0);
                Gl.glTranslated(xaxis, -zaxis, -2.5);
                Gl.glScaled(0.055, 0.055, 0.055);
                Animation = "die";
                timer--;
                Gl.glPopMatrix();
                return false;
            }
        }
        public void Die()
        {
             body.clearMesh();
             weapon.clearMesh();
             muzzleFlash.clearMesh();
             head.clearMesh();       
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
       
        public void LookAt(Vector3 target)
        {
            _lookat = target;
        }
        public Vector3 getCurrPos()
        {
            return new Vector3((float)xaxis, (float)yaxis, (float)zaxis);
        }
       
        /// <summary>
        /// Turns the model about its z axis toward _lookat, using the horizontal offset with z made
        /// non-negative. The dot product with (0, 0, 1) is the cosine of the angle between the
        /// offset and the z axis.
        /// </summary>
        public void BillBoarding()
        {
            float angle;
            Vector3 currentpos;
            double currentx = _lookat.X - xaxis;
            double currentz = _lookat.Z - zaxis;

            if (currentz < 0) currentz = -currentz;

            currentpos = new Vector3((float)currentx, 0, (float)currentz);
            Vector3 upvector = new Vector3(0, 0, 1);
            currentpos.Normalize();
            angle = Vector3.DotProduct(upvector, currentpos);
            // For example, a target along +x gives offset (5, 0, 0), cosine 0, and acos(0) = 90
            // degrees, plus 270 makes 360. Along -x, the asin form gives 0 + 180 = 180.
            double rotation = (Math.Acos(angle) * 180 / Math.PI) + 270;
            if (currentx < 0)
                rotation = (Math.Asin(angle) * 180 / Math.PI) + 180;
            // No rotation is issued when the cosine lies within 0.0001 of ±1. For example, a
            // target straight along z gives offset (0, 0, 1) and cosine 1, so the model keeps its
            // default facing.
            if (angle < 0.9999 && angle > -0.9999)
                Gl.glRotated(rotation, 0, 0, 1);
        }
        /// <summary>
        /// Rotating -90 degrees about x sends model z to world y, so the following translate places
        /// the model at world (x, -2.5, z). The scale then shrinks it, and the billboard turn spins
        /// it about the vertical axis. All four parts are drawn under this one matrix.
        /// </summary>
        public void Draw()
        {
            Gl.glPushMatrix();
            Move();
            Gl.glRotated(-90, 1, 0, 0);
            Gl.glTranslated(xaxis, -zaxis, -2.5);
            Gl.glScaled(0.055, 0.055, 0.055);
            BillBoarding();
            Gl.glFlush();
            if (Health == 0 && timer % 2 == 0)
            {
                // Each renderAnimation call advances that part's frame by one, so the animation
                // speed follows how often Draw is called. The muzzle flash is skipped during the
                // die animation.
                body.renderAnimation(Animation);
                head.renderAnimation(Animation);
                weapon.renderAnimation(Animation);
                if (Animation != "die")
                    muzzleFlash.renderAnimation(Animation);
            }
            else
            {
                body.renderAnimation(Animation);
                head.renderAnimation(Animation);
                weapon.renderAnimation(Animation);
                if (Animation != "die")
                    muzzleFlash.renderAnimation(Animation);
            }
            Gl.glPopMatrix();
            Gl.glFlush();
           
        }
    }
    public class Ammo
    {
        /// <summary>
        /// Distance moved per Translate call, in the same units as the positions.
        /// </summary>
        private const float Step = 0.5f;
        private Vector3 start;
        private Vector3 currPos;
        private Vector3 direction;
        public bool friendly;

        /// <summary>
        /// The direction is copied into a new vector before Normalize, so the caller's vector is
        /// left as it was.
        /// </summary>
        public Ammo(Vector3 start, Vector3 direction, bool friendly)
        {
            this.start = start;
            this.currPos = start;
            this.direction = new Vector3(direction.X, direction.Y, direction.Z);
            this.direction.Normalize();
            this.friendly = friendly;
        }

        /// <summary>
        /// Moves Step along the unit direction. For example, after 10 calls the projectile is 5
        /// units from start, and getDistance returns 5.
        /// </summary>
        public void Translate()
        {
            currPos += Step * direction;
        }

        public Vector3 getCurrPos()
        {
            return currPos;
        }

        public double getDistance()
        {
            return (currPos - start).Magnitude;
        }

        /// <summary>
        /// Draws a solid sphere of radius 0.1 at the current position. The push and pop restore the
        /// caller's matrix.
        /// </summary>
        public void Draw()
        {
            Gl.glPushMatrix();
            Gl.glTranslatef(currPos.X, currPos.Y, currPos.Z);
            Tao.FreeGlut.Glut.glutSolidSphere(0.1, 10, 10);
            Gl.glPopMatrix();
        }
    }
}

/*
 * Runs a first-person shooter in a WinForms window whose SimpleOpenGlControl hosts the OpenGL
 * context. The constructor builds the controls, creates the context, starts MCI music and calls
 * init, which resets camera, lists, score, ammo and health and spawns five opponents. A 20 ms
 * timer polls movement keys, drops distant shots, refreshes labels and invalidates the control;
 * Paint then draws the skybox, moves and collides shots, lets opponents fire and resolves bonus
 * pickups. Mouse clicks fire, mouse movement yaws the camera, and keys toggle help, screen mode,
 * music, reload and jump.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Tao.OpenGl;
using Tao.Platform.Windows;
using Tao.FreeGlut;
using System.Threading;

namespace MyShooter
{
    public class MyShooter:Form
    {
        private FirstPersonCamera camera;
        public UInt32 FrontTex;
        public UInt32 BackTex;
        public UInt32 TopTex;
        public UInt32 BottomTex;
        public UInt32 LeftTex;
        public UInt32 RightTex;
        private bool PauseMusic = false;
        /// <summary>
        /// Score rises by one per friendly hit; init resets it to 0.
        /// </summary>
        private int Score;
        /// <summary>
        /// Shots left in the clip: 4 after init or a reload, one fewer per click.
        /// </summary>
        private int ammo;
        /// <summary>
        /// Starts at 100; the timer ends the game once it is 0 or below.
        /// </summary>
        private int Health;
        /// <summary>
        /// True while in full-screen mode; flipped by F6.
        /// </summary>
        private bool mode;
        /// <summary>
        /// Kept at a constant count, since each removal in Paint is paired with adding a fresh
        /// opponent.
        /// </summary>
        private List<Opponents> Opp = new List<Opponents>();
        private List<Bonus> Bonus = new List<Bonus>();
        /// <summary>
        /// Shots from both sides; the friendly flag decides whom a shot can hurt.
        /// </summary>
        private List<Ammo> ammos = new List<Ammo>();
        private Random r = new Random();
        /// <summary>
        /// Cursor position at the previous MouseMove, so each move yields a horizontal delta.
        /// </summary>
        private Point LastP;
        private SimpleOpenGlControl oglCtrl;
        private System.Windows.Forms.Timer timer1;
        private Label Ammo_lbl;
        private Label Score_lbl;
        private Label hlth_lbl;
        private System.ComponentModel.IContainer components = null;
        [DllImport("winmm.dll")]
        public static extern long PlaySound(String lpszName, long hModule, long dwFlags);
        /// <summary>
        /// The high bit 0x8000 of the result is set while the key is held.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern short GetKeyState(int keyCode);
        /// <summary>
        /// Sends text MCI commands; used for the looping music and the sound effects.
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern long mciSendString(string strCommand, StringBuilder strReturn, int iReturnLength, IntPtr hwndCallback);
        public static string X="";
        public static string Y="";
        /// <summary>
        /// Indexed by fogfilter; 2 selects GL_LINEAR, so SetFog's start and end govern the fog and
        /// its density is ignored.
        /// </summary>
        public int[] fogMode = new int[] { Gl.GL_EXP, Gl.GL_EXP2, Gl.GL_LINEAR };
        public int fogfilter = 2;
        public float[] fogColor = new float[] { 0.5f, 0.5f, 0.5f, 1.0f };
        
        public MyShooter()
        {
            // Must run first, since it creates oglCtrl, which InitializeGraphics uses.
            this.InitializeComponent();
            InitializeGraphics();
        }

        //-----------------------LIGHT SETTINGS---------------------------------
        private void SetLights()
        {
            float[] LightAmbience = new float[] { 0.5f, 0.5f, 0.5f, 1.0f };
            float[] LightDifuse = new float[] { 1.0f, 1.0f, 1.0f, 1.0f };
            // A w of 1 makes this a positional light at (0,0,2), transformed by whatever modelview
            // matrix is current when SetLights runs.
            float[] LightPosition = new float[] { 0.0f, 0.0f, 2.0f, 1.0f };

            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, LightAmbience);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, LightDifuse);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_POSITION, LightPosition);

            Gl.glEnable(Gl.GL_LIGHT0);
            Gl.glEnable(Gl.GL_LIGHTING);
        }
        //----------------------FOG SETTING---------------------------------------

        private void SetFog()
        {
            Gl.glFogi(Gl.GL_FOG_MODE, fogMode[fogfilter]);
            Gl.glFogfv(Gl.GL_FOG_COLOR, fogColor);
            Gl.glFogf(Gl.GL_FOG_DENSITY, 0.5f);
            Gl.glFogf(Gl.GL_FOG_START, 5.0f);
            Gl.glFogf(Gl.GL_FOG_END, 20.0f);
            Gl.glEnable(Gl.GL_FOG);
        }

        public void InitializeGraphics()
        {
            // Creates the GL context every later GL call needs, including texture loading in init;
            // glutInit must precede glutSolidCube and the game-mode calls.
            oglCtrl.InitializeContexts();
            Glut.glutInit();
            // Seeds LastP so the first MouseMove measures from the real cursor position rather
            // than (0,0).
            LastP = Cursor.Position;
            this.Open("main_sound.mp3");
            // PauseMusic starts false, so this first call plays the track on repeat.
            PlayPauseMusic("main_sound.mp3");
            this.mode = false;
            this.SetLights();
            this.SetFog();
            // NormalScreen ends by calling init, so the game is ready when the constructor
            // returns.
            NormalScreen();
        }
        public void init()
        {
            Cursor.Hide();
            // Re-enabling the timer here is what resumes play after a retry at game over.
            timer1.Enabled = true;
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            // 60 degree vertical field of view, near plane 0.01, far plane 1000.
            Glu.gluPerspective(60, (double)oglCtrl.Width / oglCtrl.Height, 0.01,1000);
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glClearDepth(1.0f);
            camera = new FirstPersonCamera(0.0f, 0.0f, 1.0f, 0.0f, 0.0f,0.0f, 0.0f, 1.0f, 0.0f);
            this.ammos.Clear();
            this.Opp.Clear();
            this.Bonus.Clear();
            Score = 0;
            this.ammo = 4;
            this.Health = 100;
            // x = r.Next(-10,10)*5 gives -50 to 45 in steps of 5 and z gives -10 to 9; chance > 0
            // holds for 1 to 9, 9 of 20 values, so about 45% carry a health pack.
            for (int i = 0; i < 5; i++)
            {
                int x = r.Next(-10, 10) * 5;
                int z = r.Next(-10, 10);
                int chance = r.Next(-10, 10);
                Opp.Add(new Opponents(x, z, camera.P, 1000.0, chance > 0));
            }
            // Loads the six skybox faces again on every init, which needs the current GL context.
            LoadTexture("sky/Side1.png", out BottomTex);
            LoadTexture("sky/Side5.png", out BackTex);
            LoadTexture("sky/Side2.png", out RightTex);
            LoadTexture("sky/Side3.png", out FrontTex);
            LoadTexture("sky/Side4.png", out LeftTex);
            LoadTexture("sky/Side6.png", out TopTex);
        }
        public void FullScreen()
        {
            this.TopLevel = true;
            this.TopMost = true;
            Screen a = Screen.PrimaryScreen;
            // The working area plus 70 pixels each way, e.g. 1920x1040 becomes 1990x1110, used
            // both for the form and the game mode string "1990x1110:32@60"; a size change also
            // raises SizeChanged, whose handler runs init too.
            this.Size = new Size(a.WorkingArea.Width+70, a.WorkingArea.Height+70);
            this.FormBorderStyle = FormBorderStyle.None;
            this.CenterToScreen();
            Glut.glutInitDisplayMode(Glut.GLUT_DOUBLE | Glut.GLUT_DEPTH | Glut.GLUT_RGBA);
            Glut.glutGameModeString((a.WorkingArea.Width + 70).ToString() + "x" + (a.WorkingArea.Height + 70).ToString() + ":32@60");
            Glut.glutEnterGameMode();
            init();

        }
        public void NormalScreen()
        {
            this.TopMost = false;
            // Changing Size here can likewise run init through MyShooter_SizeChanged before the
            // explicit call below.
            this.Size = new Size(858,636);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.CenterToScreen();
            Glut.glutLeaveGameMode();
            init();
        }
        public void Open(String sFileName)
        {
            // The alias is the file name itself, so later play and pause commands can refer to the
            // track by that name.
            string command = "open \"" + sFileName + "\" type mpegvideo alias " + sFileName;
            mciSendString(command, null, 0, IntPtr.Zero);
        }
        /// <summary>
        /// Alternates: the first call plays on repeat and the next pauses, because PauseMusic flips
        /// after every command.
        /// </summary>
        public void PlayPauseMusic(String sFileName)
        {
            string SoundCommand;
            if (PauseMusic == false)
                SoundCommand = "play " + sFileName + " repeat";
            else
                SoundCommand = "pause " + sFileName;
            mciSendString(SoundCommand, null, 0, IntPtr.Zero);
            PauseMusic = !PauseMusic;
        }

        private void Start_btn_Click(object sender, EventArgs e)
        {
            init();
            // Gives oglCtrl focus so its KeyDown and KeyUp handlers receive the keys.
            oglCtrl.Select();
        }

        private void init3DModels()
        {
        }
        /// <summary>
        /// Paint calls this with an identity modelview before camera.Tellgl, so the box stays
        /// centred on the viewer; depth testing is off so it ends up behind everything drawn later,
        /// and lighting off so faces show their texture colours.
        /// </summary>
        private void DrawSkyBox()
        {
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glTexEnvf(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_REPLACE);
            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glPushMatrix();
            Point center = new Point(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2);
            Point Rot = new Point(center.X - Cursor.Position.X, center.Y - Cursor.Position.Y);
            // Turns the sky by as many degrees as the cursor sits from the screen centre
            // horizontally, e.g. cursor 100 px right of centre gives Rot.X = -100 and a 100 degree
            // turn.
            Gl.glRotatef(-Rot.X, 0, 1, 0);
            
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, FrontTex);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glTexCoord2d(0, 0);
            // Faces lie at plus or minus 1 but reach 1.005 along their edges, so neighbouring
            // faces overlap slightly instead of meeting exactly.
            Gl.glVertex3d(-1.01, -1.01, 1);    // The bottom left corner  
            Gl.glTexCoord2d(1, 0);
            Gl.glVertex3d(1.005 , -1.005 , 1);    // The bottom right corner  
            Gl.glTexCoord2d(1, 1);
            Gl.glVertex3d(1.005 , 1.005 , 1);    // The top right corner  
            Gl.glTexCoord2d(0, 1);
            Gl.glVertex3d(-1.005 , 1.005 , 1);    // The top left corner  
            Gl.glEnd();
            
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, BackTex);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glNormal3d(0, 0, -1);
            Gl.glTexCoord2d(1, 0);
            Gl.glVertex3d(-1.005, -1.005, -1);
            Gl.glTexCoord2d(1, 1);
            Gl.glVertex3d(-1.005, 1.005, -1);
            Gl.glTexCoord2d(0, 1);
            Gl.glVertex3d(1.005, 1.005, -1);
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(1.005, -1.005, -1);
            Gl.glEnd();

            Gl.glBindTexture(Gl.GL_TEXTURE_2D, TopTex);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glNormal3d(0, 1, 0);
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(-1.005, 1, -1.005);
            Gl.glTexCoord2d(1, 0);
            Gl.glVertex3d(-1.005, 1, 1.005);
            Gl.glTexCoord2d(1, 1);
            Gl.glVertex3d(1.005, 1, 1.005);
            Gl.glTexCoord2d(0, 1);
            Gl.glVertex3d(1.005, 1, -1.005);
            Gl.glEnd();

            Gl.glBindTexture(Gl.GL_TEXTURE_2D, BottomTex);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glNormal3d(0, -1, 0);
            Gl.glTexCoord2d(0, 1);
            Gl.glVertex3d(-1.005, -1, -1.005);
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(1.005, -1, -1.005);
            Gl.glTexCoord2d(1, 0);
            Gl.glVertex3d(1.005, -1, 1.005);
            Gl.glTexCoord2d(1, 1);
            Gl.glVertex3d(-1.005, -1, 1.005);
            Gl.glEnd();

            Gl.glBindTexture(Gl.GL_TEXTURE_2D, LeftTex);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glNormal3d(1, 0, 0);
            Gl.glTexCoord2d(1, 0);
            Gl.glVertex3d(1, -1.005, -1.005);
            Gl.glTexCoord2d(1, 1);
            Gl.glVertex3d(1, 1.005, -1.005);
            Gl.glTexCoord2d(0, 1);
            Gl.glVertex3d(1, 1.005, 1.005);
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(1, -1.005, 1.005);
            Gl.glEnd();

            Gl.glBindTexture(Gl.GL_TEXTURE_2D, RightTex);
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glNormal3d(-1, 0, 0);
            Gl.glTexCoord2d(0, 0);
            Gl.glVertex3d(-1, -1.005, -1.005);
            Gl.glTexCoord2d(1, 0);
            Gl.glVertex3d(-1, -1.005, 1.005);
            Gl.glTexCoord2d(1, 1);
            Gl.glVertex3d(-1, 1.005, 1.005);
            Gl.glTexCoord2d(0, 1);
            Gl.glVertex3d(-1, 1.005, -1.005);
            Gl.glEnd();
            
            Gl.glPopMatrix();
            // Depth testing comes back for the scene, and texturing goes off so later untextured
            // geometry is not affected.
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_TEXTURE_2D);
            
        }
        /// <summary>
        /// Same loader as Bonus: vertical flip, 24bpp pixels uploaded as BGR, linear filtering both
        /// ways.
        /// </summary>
        private void LoadTexture(String path, out UInt32 tex)
        {
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(path);
            image.RotateFlip(RotateFlipType.Rotate180FlipX);
            System.Drawing.Imaging.BitmapData bitmapdata;
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
            bitmapdata = image.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            Gl.glGenTextures(1, out tex);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, tex);
            Gl.glTexEnvf(Gl.GL_TEXTURE_ENV, Gl.GL_TEXTURE_ENV_MODE, Gl.GL_REPLACE);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGB8, image.Width, image.Height,
                0, Gl.GL_BGR, Gl.GL_UNSIGNED_BYTE, bitmapdata.Scan0);
            image.UnlockBits(bitmapdata);
            image.Dispose();
        }

        /// <summary>
        /// Runs on each timer Invalidate and both draws and advances the game, so shot movement and
        /// collisions step once per frame.
        /// </summary>
        private void oglCtrl_Paint(object sender, PaintEventArgs e)
        {
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();
            this.DrawSkyBox();
            this.camera.Tellgl();
            // Each shot is drawn at its current position, advanced, then tested against every
            // opponent.
            for (int i = 0; i < ammos.Count; i++)
            {
                ammos[i].Draw();
                ammos[i].Translate();
                for (int j = 0; j < Opp.Count; j++)
                {
                    if (Opp[j].Health <= 0)
                    {
                        // A dead opponent stays until PlayDeath reports true; then it drops any
                        // health pack where it stood and is replaced by one spawned with x and z
                        // both in -10 to 9, narrower than init's x range.
                        if (Opp[j].PlayDeath())
                        {
                            if (Opp[j].hasHealthPack)
                                this.Bonus.Add(new Bonus(Opp[j].getXaxis(), Opp[j].getZaxis(), BonusType.HealthPack));
                            Opp.RemoveAt(j);
                            int x = r.Next(-10, 10);
                            int z = r.Next(-10, 10);
                            int chance = r.Next(-10, 10);
                            Opp.Add(new Opponents(x, z, camera.P, 1000.0, chance > 0));
                        }
                    }
                    // Collision radii: shot 1, opponent 2, player 1.5, the player sphere sitting
                    // at the camera's x/z at height -2.
                    BoundingSphere ammo = BoundingSphere.FromSphere(1);
                    BoundingSphere Opponent = BoundingSphere.FromSphere(2);
                    BoundingSphere Player = BoundingSphere.FromSphere(1.5f);
                    ammo.Translate(ammos[i].getCurrPos());
                    Opponent.Translate(Opp[j].getCurrPos());
                    Player.Translate(new Vector3(camera.P.X, -2.0f, camera.P.Z));
                    // Friendly shots can only hurt opponents and enemy shots only the player; a
                    // hit removes the shot, and break stops testing it against further opponents.
                    if (ammo.CollidesWith(Opponent) && ammos[i].friendly)
                    {
                        ammos.RemoveAt(i);
                        Opp[j].Health -= 50;
                        Score++;
                        break;
                    }
                    else if (ammo.CollidesWith(Player) && !ammos[i].friendly)
                    {
                        ammos.RemoveAt(i);
                        Health -= 10;
                        break;
                    }
                }
            }
            foreach (Opponents s in Opp)
            {
                // Fires once interval milliseconds have passed since lastfire, sending a shot from
                // the opponent's position along the reverse of the player's look direction.
                if (s.lastfire.AddMilliseconds(s.interval) <= DateTime.Now)
                {
                    ammos.Add(new Ammo(s.getCurrPos(), -camera.LookDirection, false));
                    s.lastfire = DateTime.Now;
                }
                s.LookAt(camera.P);
                s.Draw();
            }
            // Pickup uses radius 1 for both spheres and adds 10 health per pack; no upper limit is
            // applied here.
            for (int i = 0; i < this.Bonus.Count; i++)
            {
                BoundingSphere BonusC = BoundingSphere.FromSphere(1);
                BoundingSphere Player = BoundingSphere.FromSphere(1);
                BonusC.Translate(this.Bonus[i].getCurrPos());
                Player.Translate(new Vector3(camera.P.X, -2.0f, camera.P.Z));
                if (BonusC.CollidesWith(Player))
                {
                    this.Bonus.RemoveAt(i);
                    Health += 10;
                }
                else
                    this.Bonus[i].Draw();
            }
            // Buffers are swapped by the control itself, since AutoSwapBuffers is set in
            // InitializeComponent.
            Gl.glFlush();
        }
        Thread oThread = null;
        /// <summary>
        /// Read by PlayASound on the worker thread and set by PlaySoundInThread just before the
        /// thread starts.
        /// </summary>
        String m_strCurrentSoundFile = "sniper_shoot.wav";
        /// <summary>
        /// Runs on a worker thread: sends an MCI play for the current file, then aborts its own
        /// thread to end.
        /// </summary>
        public void PlayASound()
        {
            if (m_strCurrentSoundFile.Length > 0)
            {
                string command = "play " + m_strCurrentSoundFile;
                mciSendString(command, null, 0, IntPtr.Zero);
            }
            Thread.CurrentThread.Abort();
        }

        /// <summary>
        /// Pauses the current effect; a mouse click calls it so the previous shot sound stops
        /// before the next starts.
        /// </summary>
        public void StopASound()
        {
            if (m_strCurrentSoundFile.Length > 0)
            {
                string command = "pause " + m_strCurrentSoundFile;
                mciSendString(command, null, 0, IntPtr.Zero);
            }
        }

        public void PlaySoundInThread(string wavefile)
        {
            m_strCurrentSoundFile = wavefile;
            oThread = new Thread(new ThreadStart(this.PlayASound));
            oThread.Start();
        }

        /// <summary>
        /// Handles one-shot actions only; held movement keys are polled in timer1_Tick instead.
        /// </summary>
        private void oglCtrl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    MessageBox.Show("Keys:\nW: Up\nS: Down\nD: Right\nA: Left\nSpace bar: Jump\nR: Reload\nM: Mute\nF6: Switch game mode");
                    break;
                case Keys.F6:
                    this.mode = !this.mode;
                    if (this.mode)
                        this.FullScreen();
                    else
                        this.NormalScreen();
                    break;
                case Keys.M:
                    this.PlayPauseMusic("main_sound.mp3");
                    break;
                case Keys.R:
                    // Reload works only with an empty clip and refills it to 4.
                    if (ammo == 0)
                    {
                        this.PlaySoundInThread("Reload.wav");
                        this.ammo = 4;
                    }
                    break;
                case Keys.Space:
                    camera.Jump();
                    break;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Health > 0)
            {
                // Polling the held state each tick lets several keys act at once, independent of
                // key repeat; each move is 0.9 units per nominal 20 ms tick.
                short keyState = GetKeyState((int)Keys.W);
                if ((keyState & 0x8000) == 0x8000)
                {
                    // P.Y is set to 0.1 before each move and put back to 0.0 on any key release.
                    camera.P.Y = 0.1f;
                    camera.MoveForward(0.9f);
                }
                keyState = GetKeyState((int)Keys.S);
                if ((keyState & 0x8000) == 0x8000)
                {
                    camera.P.Y = 0.1f;
                    camera.MoveBackward(0.9f);
                }
                keyState = GetKeyState((int)Keys.A);
                if ((keyState & 0x8000) == 0x8000)
                {
                    camera.P.Y = 0.1f;
                    camera.MoveLeft(0.9f);
                }
                keyState = GetKeyState((int)Keys.D);
                if ((keyState & 0x8000) == 0x8000)
                {
                    camera.P.Y = 0.1f;
                    camera.MoveRight(0.9f);
                }
                for (int i = 0; i < ammos.Count; i++)
                {
                    // Shots whose getDistance exceeds 70 are dropped.
                    if (ammos[i].getDistance() > 70.0)
                        ammos.RemoveAt(i);
                }
                this.Score_lbl.Text = "Score: " + this.Score.ToString();
                this.Ammo_lbl.Text = "Ammo: " + this.ammo.ToString();
                this.hlth_lbl.Text = "Health: " + this.Health.ToString();
                // Invalidate triggers oglCtrl_Paint, which draws the frame and runs the game
                // logic.
                this.oglCtrl.Invalidate();
            }
            else
            {
                // The timer stops before the modal dialog so no further ticks run while it is
                // open; a Yes calls init, which enables it again.
                this.timer1.Enabled = false;
                if (MessageBox.Show("Retry?", "Game Over!!", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    this.init();
                }
                else
                    Close();
            }
        }

        private void oglCtrl_MouseClick(object sender, MouseEventArgs e)
        {
            if (ammo > 0)
            {
                this.StopASound();
                PlaySoundInThread("sniper_shoot.wav");
                ammo--;
                // The shot starts at the player's x/z at height -2, the player's own collision
                // height, and is marked friendly so it can only hurt opponents.
                ammos.Add(new Ammo(new Vector3(camera.P.X, -2.0f, camera.P.Z), -camera.YawTmp(6.0f), true));
            }
            else
                PlaySoundInThread("Empty.wav");
        }

        private void oglCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            Point next = Cursor.Position;
            // Yaws by the negative horizontal cursor delta, e.g. moving 5 pixels right calls
            // Yaw(-5).
            camera.Yaw(-(next.X-LastP.X));
            LastP = next;
        }

        private void oglCtrl_KeyUp(object sender, KeyEventArgs e)
        {
            camera.P.Y = 0.0f;
        }

        private void oglCtrl_SizeChanged(object sender, EventArgs e)
        {
        }

        private void MyShooter_SizeChanged(object sender, EventArgs e)
        {
            // The viewport follows the control size, and init then resets the whole game,
            // including freshly randomised opponents.
            Gl.glViewport(0, 0, oglCtrl.Width, oglCtrl.Height);
            this.init();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SizeChanged is attached only after ClientSize is set, so building the form does not run
        /// init before the GL context exists; timer ticks arrive through the message loop, after
        /// the constructor has run init.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.oglCtrl = new SimpleOpenGlControl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.Ammo_lbl = new Label();
            this.Score_lbl = new Label();
            this.hlth_lbl = new Label();
            this.SuspendLayout();
            // 
            // oglCtrl
            // 
            this.oglCtrl.AccumBits = ((byte)(0));
            this.oglCtrl.AutoCheckErrors = false;
            this.oglCtrl.AutoFinish = false;
            this.oglCtrl.AutoMakeCurrent = true;
            this.oglCtrl.AutoSwapBuffers = true;
            this.oglCtrl.BackColor = Color.Black;
            this.oglCtrl.ColorBits = ((byte)(32));
            this.oglCtrl.DepthBits = ((byte)(16));
            this.oglCtrl.Dock = DockStyle.Fill;
            this.oglCtrl.Location = new Point(0, 0);
            this.oglCtrl.Name = "oglCtrl";
            this.oglCtrl.Size = new Size(1280, 812);
            this.oglCtrl.StencilBits = ((byte)(0));
            this.oglCtrl.TabIndex = 0;
            this.oglCtrl.Paint += new PaintEventHandler(this.oglCtrl_Paint);
            this.oglCtrl.MouseMove += new MouseEventHandler(this.oglCtrl_MouseMove);
            this.oglCtrl.KeyUp += new KeyEventHandler(this.oglCtrl_KeyUp);
            this.oglCtrl.MouseClick += new MouseEventHandler(this.oglCtrl_MouseClick);
            this.oglCtrl.SizeChanged += new EventHandler(this.oglCtrl_SizeChanged);
            this.oglCtrl.KeyDown += new KeyEventHandler(this.oglCtrl_KeyDown);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 20;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // Ammo_lbl
            // 
            this.Ammo_lbl.AutoSize = true;
            this.Ammo_lbl.BackColor = Color.White;
            this.Ammo_lbl.Font = new Font("Tahoma", 12F);
            this.Ammo_lbl.ForeColor = SystemColors.ControlText;
            this.Ammo_lbl.Location = new Point(-4, 19);
            this.Ammo_lbl.Name = "Ammo_lbl";
            this.Ammo_lbl.Size = new Size(68, 19);
            this.Ammo_lbl.TabIndex = 11;
            this.Ammo_lbl.Text = "Ammo: ";
            // 
            // Score_lbl
            // 
            this.Score_lbl.AutoSize = true;
            this.Score_lbl.BackColor = Color.White;
            this.Score_lbl.Font = new Font("Tahoma", 12F);
            this.Score_lbl.ForeColor = SystemColors.ControlText;
            this.Score_lbl.Location = new Point(-4, 0);
            this.Score_lbl.Name = "Score_lbl";
            this.Score_lbl.Size = new Size(59, 19);
            this.Score_lbl.TabIndex = 12;
            this.Score_lbl.Text = "Score: ";
            // 
            // hlth_lbl
            // 
            this.hlth_lbl.AutoSize = true;
            this.hlth_lbl.BackColor = Color.White;
            this.hlth_lbl.Font = new Font("Tahoma", 12F);
            this.hlth_lbl.ForeColor = SystemColors.ControlText;
            this.hlth_lbl.Location = new Point(-4, 38);
            this.hlth_lbl.Name = "hlth_lbl";
            this.hlth_lbl.Size = new Size(65, 19);
            this.hlth_lbl.TabIndex = 13;
            this.hlth_lbl.Text = "Health: ";
            // 
            // MyShooter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1280, 812);
            this.Controls.Add(this.hlth_lbl);
            this.Controls.Add(this.Score_lbl);
            this.Controls.Add(this.Ammo_lbl);
            this.Controls.Add(this.oglCtrl);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MyShooter";
            this.Text = "MyShooter";
            this.SizeChanged += new EventHandler(this.MyShooter_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Drives the single game form of the process through its own handlers and checks the state they
 * leave in its private fields. Game reads and writes those fields by their names through
 * reflection, so renaming a field in the form breaks these tests only when they run. Each test
 * starts from the restart done in Game's constructor. Dispose unhooks the close handler, so a
 * close request from one test is not recorded by another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace MyShooter.Tests
{
    public class GameTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for every test, so the restart and the Dispose
        /// below run around each test.
        /// </summary>
        private readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        private FirstPersonCamera Camera
        {
            get { return game.Get<FirstPersonCamera>("camera"); }
        }

        private List<Ammo> Bullets
        {
            get { return game.Get<List<Ammo>>("ammos"); }
        }

        private List<Opponents> Opponents
        {
            get { return game.Get<List<Opponents>>("Opp"); }
        }

        /// <summary>
        /// The player's position for hit tests keeps the camera's x and z but fixes y at -2, the
        /// same height the dropped health pack is expected at further down.
        /// </summary>
        private Vector3 Player
        {
            get { return new Vector3(Camera.P.X, -2.0f, Camera.P.Z); }
        }

        [Fact]
        public void StartShowsTheWindowWithSkyBoxMusicOpponentsRifleAndLabels()
        {
            // One tick is enough to reach the start-up state. 858 by 636 is also the size that F6
            // restores further down.
            game.Tick();
            Assert.Equal(new Size(858, 636), Game.Form.Size);
            Assert.NotEqual(0u, Game.Form.FrontTex);
            Assert.True(game.Get<bool>("PauseMusic"));
            Assert.Equal(5, Opponents.Count);
            Assert.All(Opponents, o => Assert.Equal("fire", Game.Get<string>(o, "Animation")));
            Assert.NotNull(Game.Get<MyMd2>(Camera, "md2"));
            Assert.Equal("Score: 0", game.Label("Score_lbl"));
            Assert.Equal("Ammo: 4", game.Label("Ammo_lbl"));
            Assert.Equal("Health: 100", game.Label("hlth_lbl"));
        }

        [Fact]
        public void MovingTheMouseTurnsTheView()
        {
            Vector3 before = Camera.D;
            // Putting the last point 30 pixels left of the cursor makes the handler see a 30-pixel
            // move. The expected dot product is cos(pi/6), a 30-degree turn, so each pixel is
            // expected to turn the view by one degree.
            game.Set("LastP", new Point(Cursor.Position.X - 30, Cursor.Position.Y));
            game.Call("oglCtrl_MouseMove", null, null);
            Assert.Equal(Math.Cos(Math.PI / 6), Vector3.DotProduct(before, Camera.D), 3);
        }

        [Fact]
        public void HoldingWMovesForward()
        {
            // W is held at the system level through xdotool rather than sent with Key(), because
            // the movement is expected from the tick alone. The finally releases the key even if
            // the tick throws, so later tests do not start with W still down.
            Process.Start("xdotool", "keydown w").WaitForExit();
            try
            {
                game.Tick();
            }
            finally
            {
                Process.Start("xdotool", "keyup w").WaitForExit();
            }
            // One tick with W held moves the camera 0.1 along Z. The next tick, after the release,
            // must leave it there.
            Assert.Equal(0.1f, Camera.P.Z, 3);
            game.Tick();
            Assert.Equal(0.1f, Camera.P.Z, 3);
        }

        [Fact]
        public void SpaceJumpsOverTheNextFrames()
        {
            // The key only starts the jump; the height changes per paint. After two paints it is
            // above 0.5, and within 22 paints it is back to exactly 0.
            game.Key(Keys.Space);
            game.Paint();
            game.Paint();
            Assert.True(Camera.P.Y > 0.5f);
            for (int i = 0; i < 20; i++)
                game.Paint();
            Assert.Equal(0.0f, Camera.P.Y);
        }

        [Fact]
        public void AClickFiresOneFriendlyBulletAndSpendsOneAmmo()
        {
            // The restart leaves 4 rounds, so one click leaves 3. Once ammo is 0, a click must add
            // no bullet.
            game.Click();
            Assert.Equal(3, game.Get<int>("ammo"));
            Assert.True(Assert.Single(Bullets).friendly);
            game.Set("ammo", 0);
            game.Click();
            Assert.Single(Bullets);
        }

        [Fact]
        public void ReloadRefillsOnlyWhenEmpty()
        {
            // R must leave 2 rounds untouched and refill to 4 only when the count is 0.
            game.Set("ammo", 2);
            game.Key(Keys.R);
            Assert.Equal(2, game.Get<int>("ammo"));
            game.Set("ammo", 0);
            game.Key(Keys.R);
            Assert.Equal(4, game.Get<int>("ammo"));
        }

        [Fact]
        public void TwoHitsKillAnOpponentWhichIsReplacedAndDropsItsHealthPack()
        {
            Opponents target = Opponents[0];
            target.hasHealthPack = true;
            Game.Set(target, "xaxis", 8.0);
            Game.Set(target, "zaxis", 5.0);
            // A bullet placed on the opponent's own position hits in the same paint. Each hit adds
            // 1 to the score and takes 50 health, so health goes 100, then 50, then 0.
            Bullets.Add(new Ammo(target.getCurrPos(), new Vector3(1, 0, 0), true));
            game.Paint();
            Assert.Equal(1, game.Get<int>("Score"));
            Assert.Equal(50, target.Health);

            Bullets.Add(new Ammo(target.getCurrPos(), new Vector3(1, 0, 0), true));
            game.Paint();
            Assert.Equal(2, game.Get<int>("Score"));
            Assert.Equal(0, target.Health);

            // a dying opponent plays "die" over the next frames while bullets fly, then is replaced
            Bullets.Add(new Ammo(new Vector3(500, 0, 500), new Vector3(1, 0, 0), true));
            // The bullet at (500, 0, 500) is far from everything; it only keeps a bullet in flight
            // during this paint.
            game.Paint();
            Assert.Equal("die", Game.Get<string>(target, "Animation"));
            Assert.Contains(target, Opponents);
            // Zeroing the opponent's timer ends its die animation at once. The next paint
            // therefore removes it and adds a replacement, keeping the count at 5. The pack
            // appears at the opponent's x and z, with y -2.
            Game.Set(target, "timer", 0);
            game.Paint();
            Assert.DoesNotContain(target, Opponents);
            Assert.Equal(5, Opponents.Count);
            Vector3 pack = Assert.Single(game.Get<List<Bonus>>("Bonus")).getCurrPos();
            Assert.Equal(new[] { 8f, -2f, 5f }, new[] { pack.X, pack.Y, pack.Z });
        }

        [Fact]
        public void OpponentsFireEverySecondAndTheirBulletsCostTenHealth()
        {
            // Moving the player to (100, 0, 100) keeps the opponents' first shots from landing
            // during the counts. Setting lastfire one second back makes all 5 opponents due to
            // fire. The second paint must add none, because each has just fired.
            Camera.P = new Vector3(100, 0, 100);
            foreach (Opponents o in Opponents)
                o.lastfire = DateTime.Now.AddSeconds(-1);
            game.Paint();
            Assert.Equal(5, Bullets.FindAll(b => !b.friendly).Count);
            game.Paint();
            Assert.Equal(5, Bullets.FindAll(b => !b.friendly).Count);

            Bullets.Clear();
            // A hostile bullet placed on the player's hit position lands in the next paint and
            // costs 10, so health goes from 100 to 90.
            Bullets.Add(new Ammo(Player, new Vector3(1, 0, 0), false));
            game.Paint();
            Assert.Equal(90, game.Get<int>("Health"));
        }

        [Fact]
        public void WalkingIntoAHealthPackGivesTenHealth()
        {
            List<Bonus> packs = game.Get<List<Bonus>>("Bonus");
            // A pack at the camera's x and z is taken on the next paint. Health rises from 100 to
            // 110, above the starting value, and the pack leaves the list.
            packs.Add(new Bonus(Camera.P.X, Camera.P.Z, BonusType.HealthPack));
            game.Paint();
            Assert.Equal(110, game.Get<int>("Health"));
            Assert.Empty(packs);
        }

        [Fact]
        public void BulletsPastSeventyAreDropped()
        {
            Ammo bullet = new Ammo(new Vector3(0, 0, 0), new Vector3(0, 0, 1), true);
            Bullets.Add(bullet);
            // The bullet is stepped by hand after each tick. Every tick while its distance is at
            // most 70 must keep it; the first tick after it passes 70 drops it.
            while (bullet.getDistance() <= 70.0)
            {
                game.Tick();
                Assert.Single(Bullets);
                bullet.Translate();
            }
            game.Tick();
            Assert.Empty(Bullets);
        }

        [Fact]
        public void NoHealthLeftAsksToRetryAndYesStartsAgainWhileNoCloses()
        {
            game.Set("Health", 0);
            // Answer clicks the box's button while Tick is still waiting inside the box, and
            // returns the caption and the text joined by ": ". Yes restores health to 100. No
            // makes the game ask to close, which Game cancels and records.
            Assert.Equal("Game Over!!: Retry?", Game.Answer("Yes", game.Tick));
            Assert.Equal(100, game.Get<int>("Health"));

            game.Set("Health", 0);
            Game.Answer("No", game.Tick);
            Assert.True(game.CloseAsked);
        }

        [Fact]
        public void F1ShowsTheKeysF6SwitchesFullScreenAndMPausesTheMusic()
        {
            // Only the R line of the F1 box is checked. A second F6 must restore both the border
            // and the 858 by 636 size.
            Assert.Contains("R: Reload", Game.Answer("OK", () => game.Key(Keys.F1)));

            game.Key(Keys.F6);
            Assert.Equal(FormBorderStyle.None, Game.Form.FormBorderStyle);
            game.Key(Keys.F6);
            Assert.Equal(FormBorderStyle.Sizable, Game.Form.FormBorderStyle);
            Assert.Equal(new Size(858, 636), Game.Form.Size);

            game.Key(Keys.M);
            Assert.False(game.Get<bool>("PauseMusic"));
            game.Key(Keys.M);
            Assert.True(game.Get<bool>("PauseMusic"));
        }

        [Fact]
        public void ResizingSetsTheViewportAndStartsAgain()
        {
            game.Click();
            // Setting Size runs the form's resize handling before the next line. The click
            // beforehand spent a round and fired a bullet, so the ammo and bullet checks show that
            // resizing resets the game.
            Game.Form.Size = new Size(700, 500);
            int[] viewport = new int[4];
            // GL_VIEWPORT gives x, y, width and height, so index 2 is the width.
            Gl.glGetIntegerv(Gl.GL_VIEWPORT, viewport);
            Assert.Equal(game.Get<Control>("oglCtrl").Width, viewport[2]);
            Assert.Equal(4, game.Get<int>("ammo"));
            Assert.Empty(Bullets);
        }
    }
}

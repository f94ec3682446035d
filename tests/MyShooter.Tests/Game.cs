using System;
using System.Reflection;
using System.Windows.Forms;

namespace MyShooter.Tests
{
    // The game's form, driven through its own handlers as the window would call them.
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// Reaches the form's private and static handlers and fields as well as public ones.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        // The game starts once a process (glutInit allows no second start); each test begins with the game's own restart.
        public static readonly MyShooter Form = new MyShooter();
        public bool CloseAsked;

        public Game()
        {
            // Each test subscribes its own handler and removes it in Dispose, so only the running
            // test sees a close request.
            Form.FormClosing += Closing;
            Form.NormalScreen();
        }

        // keeps the one form of the process open, noting that the game asked to close it
        private void Closing(object sender, FormClosingEventArgs e)
        {
            CloseAsked = true;
            e.Cancel = true;
        }

        public static T Get<T>(object target, string field)
        {
            // An unknown field name gives a null FieldInfo, which ends in a NullReferenceException
            // here.
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        public T Get<T>(string field)
        {
            return Get<T>(Form, field);
        }

        public void Set(string field, object value)
        {
            Set(Form, field, value);
        }

        public void Call(string handler, params object[] args)
        {
            typeof(MyShooter).GetMethod(handler, Members).Invoke(Form, args);
        }

        public void Paint()
        {
            // Sender and event args are passed as null, so this works only while the handler reads
            // neither.
            Call("oglCtrl_Paint", null, null);
        }

        public void Tick()
        {
            Call("timer1_Tick", null, EventArgs.Empty);
        }

        public void Click()
        {
            Call("oglCtrl_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 400, 300, 0));
        }

        public void Key(Keys key)
        {
            Call("oglCtrl_KeyDown", null, new KeyEventArgs(key));
        }

        public string Label(string name)
        {
            return Get<Label>(name).Text;
        }

        // Answers the message box that the next call shows with the button whose text is given; gives the box's text.
        public static string Answer(string button, Action shows)
        {
            string text = null;
            // A Windows Forms timer ticks through the message loop, and the modal box runs one, so
            // the ticks come while the box is open.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    foreach (Control control in form.Controls)
                    {
                        // Drops the mnemonic marker so a button shown as "&Yes" matches "Yes".
                        if (control is Button && control.Text.Replace("&", "") == button)
                        {
                            // Stopped before the click so a later tick cannot answer a second box.
                            timer.Stop();
                            text = form.Text + ": " + Get<string>(form, "msgbox_text");
                            ((Button)control).PerformClick();
                            return;
                        }
                    }
                }
            };
            // Started before the call, which blocks until the box is closed; if no box with that
            // button appears, the result is null.
            timer.Start();
            shows();
            timer.Dispose();
            return text;
        }

        public void Dispose()
        {
            Form.FormClosing -= Closing;
        }
    }
}

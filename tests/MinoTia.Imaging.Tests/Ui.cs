/*
 * Reflection helpers reach private fields and protected methods of forms and controls, and run the
 * message loop, so tests can act as a user without real input. The tests share the process-wide
 * TWAIN_PAGES variable, Application.OpenForms and Application.Idle, so parallel runs are turned
 * off.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MinoTia.Imaging.Tests
{
    /// <summary>
    /// Reaches the controls a form holds and drives them as the user would.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Only non-public instance members match; public and static members are not found with
        /// these flags.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name)
        {
            // GetField finds only fields declared on the runtime type, not private fields of a
            // base class; an unknown name gives null and then a NullReferenceException.
            return (T)owner.GetType().GetField(name, Hidden).GetValue(owner);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // GetMethod looks up by name alone, so an overloaded name throws
            // AmbiguousMatchException; exceptions from the method arrive wrapped in
            // TargetInvocationException.
            return target.GetType().GetMethod(method, Hidden).Invoke(target, args);
        }

        public static ToolStripItem Item(ToolStripItemCollection items, string text)
        {
            // Text is compared exactly, & mnemonic included, and the first match is returned.
            foreach (ToolStripItem item in items)
                if (item.Text == text)
                    return item;
            throw new ArgumentException(text);
        }

        public static void Mouse(Control control, string method, int x, int y)
        {
            // Left button, one click, no wheel; calling the On... handler directly skips Windows
            // messages.
            Call(control, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Runs the message loop until done holds, for ten seconds at most.
        /// </summary>
        public static bool Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            // Checked once more after the loop, so the result reflects the state at the moment it
            // stopped.
            return done();
        }

        public static Bitmap Page(int width, int height, Color fill)
        {
            // The default pixel format here is 32 bits per pixel with alpha.
            Bitmap page = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(page))
                g.Clear(fill);
            return page;
        }
    }
}

using System.Threading;
using System.Windows.Forms;
using BradaRel.diagnostics;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// Hands every key pressed in the windows of this process to a target, on a thread of its own.
    /// The keys are caught with a message filter on the application's message loop.
    /// </summary>
    public static class WindowsKeyDownHook
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WindowsKeyDownHook));

        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;

        private static KeyDownFilter filter;

        /// <summary>
        /// A second call replaces the target of the first.
        /// </summary>
        public static void SetHook(IThreadMethod target)
        {
            UnHook();
            log.Info("SetHook - catching key down messages");
            filter = new KeyDownFilter(target);
            Application.AddMessageFilter(filter);
        }

        public static void UnHook()
        {
            if (filter != null)
            {
                log.Info("UnHook - no longer catching key down messages");
                Application.RemoveMessageFilter(filter);
                filter = null;
            }
        }

        private class KeyDownFilter : IMessageFilter
        {
            private readonly IThreadMethod target;

            public KeyDownFilter(IThreadMethod target)
            {
                this.target = target;
            }

            /// <summary>
            /// Never keeps a message from its window: the key still reaches the text.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                {
                    // The word parameter of a key down message is the virtual key code.
                    Keys key = (Keys)m.WParam.ToInt32();
                    Thread thread = new Thread(target.DoThis);
                    thread.IsBackground = true;
                    thread.Start(key);
                }
                return false;
            }
        }
    }
}

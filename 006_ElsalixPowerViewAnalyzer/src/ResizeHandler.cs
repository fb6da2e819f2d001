/*
 * Subclasses a control's window to intercept size-only position changes and replay the new size on
 * the control's first child, deferred to a later message. The handle is attached in the
 * constructor if it already exists, then re-attached and released as the owner's handle is created
 * and destroyed. A qualifying change is copied into unmanaged memory and passed to ResizeChild
 * through BeginInvoke. ResizeChild resizes the child with redraw turned off and frees the copy.
 */
namespace Elsalix.PowerView.Analyzer
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
    public class ResizeHandler : NativeWindow
    {
        private Control m_owner;
        private const int SWP_NOMOVE = 2;
        private const int SWP_NOSIZE = 1;
        private const int SWP_NOZORDER = 4;
        private const int SWP_NOACTIVATE = 0x10;
        private const int WM_SETREDRAW = 11;
        private const int WM_WINDOWPOSCHANGING = 70;

        public ResizeHandler(Control owner)
        {
            this.m_owner = owner;
            owner.HandleCreated += new EventHandler(this.OnHandleCreated);
            owner.HandleDestroyed += new EventHandler(this.OnHandleDestroyed);
            if (owner.IsHandleCreated)
            {
                base.AssignHandle(owner.Handle);
            }
        }

        [DllImport("user32.dll", CharSet=CharSet.Auto, EntryPoint="SendMessage")]
        public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);
       
        [DllImport("user32.dll", CharSet=CharSet.Auto, ExactSpelling=true)]
        public static extern bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, int flags);
       
        internal void OnHandleCreated(object sender, EventArgs e)
        {
            base.AssignHandle(((Control)sender).Handle);
        }

        internal void OnHandleDestroyed(object sender, EventArgs e)
        {
            base.ReleaseHandle();
        }

        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
        protected override unsafe void WndProc(ref System.Windows.Forms.Message m)
        {
            // 70 is WM_WINDOWPOSCHANGING, whose lParam points to a WINDOWPOS structure.
            if (m.Msg == 70)
            {
                WINDOWPOS* lParam = (WINDOWPOS*)((void*)m.LParam);
                const int FlagsNoSizeAndDoNotModifyZOrderFlags = SWP_NOZORDER | SWP_NOACTIVATE;
                const int InvalidFlags = SWP_NOZORDER | SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE;

                // The change qualifies only if NOZORDER and NOACTIVATE are both set and no flag
                // outside the four named ones is present. NOMOVE and NOSIZE may be set or not.
                // Both new dimensions must also be non-zero.
                if (((lParam->flags & FlagsNoSizeAndDoNotModifyZOrderFlags) == FlagsNoSizeAndDoNotModifyZOrderFlags) &&
                   ((lParam->flags & ~InvalidFlags) == 0) &&
                   lParam->cx != 0 &&
                   lParam->cy != 0)
                {
                    // A size equal to the owner's current size needs no child resize, so it falls
                    // through to normal processing.
                    if ((lParam->cx != this.m_owner.Width) || (lParam->cy != this.m_owner.Height))
                    {
                        // The WINDOWPOS pointer is only valid while this message is being handled,
                        // so its contents are copied to unmanaged memory for the deferred call.
                        // ResizeChild takes ownership of that block.
                        IntPtr copy = Marshal.AllocHGlobal(sizeof(WINDOWPOS));
                        *((WINDOWPOS*)((void*)copy)) = *lParam;
                        this.m_owner.BeginInvoke(new ResizeChildDelegate(this.ResizeChild), new object[] { copy });
                        // Returning here keeps this message from reaching the owner's own window
                        // procedure.
                        return;
                    }
                }
            }
            base.WndProc(ref m);
        }

        private unsafe void ResizeChild(WINDOWPOS* wpos)
        {
            // The copy is freed even when there is no child, so every posted call releases its
            // block.
            if (this.m_owner.Controls.Count > 0)
            {
                Control control = this.m_owner.Controls[0];

                // Redraw is suspended around the resize and restored afterwards. The owner and all
                // its children are then invalidated so they repaint once.
                SendMessage(new HandleRef(control, control.Handle), WM_SETREDRAW, 0, 0);
                // The child is placed at 0,0 with the new width and height, without changing
                // z-order or activation.
                SetWindowPos(new HandleRef(control, control.Handle), new HandleRef(null, IntPtr.Zero), 0, 0, (*wpos).cx, (*wpos).cy, SWP_NOZORDER | SWP_NOACTIVATE);
                SendMessage(new HandleRef(control, control.Handle), WM_SETREDRAW, 1, 0);

                this.m_owner.Invalidate(true);
            }
            Marshal.FreeHGlobal((IntPtr)((void*)wpos));
        }

        private unsafe delegate void ResizeChildDelegate(WINDOWPOS* wpos);

        private struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public int flags;
        }
    }
}

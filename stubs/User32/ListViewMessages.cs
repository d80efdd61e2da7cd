// Stand-in for the list-view control messages of user32.dll's SendMessage (Windows), as 013's
// CustomListView sends them. Mono's ListView is managed: it takes no LVM_ messages and raises no
// custom-draw notifications. The native user32 stand-in (stubs/native/user32) hands
// LVM_INSERTCOLUMNW here: the column goes into the control's Columns, and the control is drawn
// by its owner from then on, each row through the control's own custom-draw handler (a reflected
// NM_CUSTOMDRAW at the item-prepaint stage), as the Windows list control asks it.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Stubs.User32
{
    public static class ListViewMessages
    {
        private const int LVM_INSERTCOLUMNW = 0x1061;
        private const int OCM_NOTIFY = 0x204E;
        private const int NM_CUSTOMDRAW = -12;
        private const int CDDS_ITEMPREPAINT = 0x10001;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct LVCOLUMN
        {
            public int mask, fmt, cx;
            public string text;
            public int cchTextMax, subItem, iImage, iOrder;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NMHDR
        {
            public IntPtr hwndFrom, idFrom;
            public int code;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NMLVCUSTOMDRAW
        {
            public NMHDR hdr;
            public int dwDrawStage;
            public IntPtr hdc;
            public int left, top, right, bottom, dwItemSpec, uItemState;
            public IntPtr lItemlParam;
            public int clrText, clrTextBk, iSubItem;
        }

        private static readonly MethodInfo s_WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Called by the native SendMessage stand-in; other messages answer 0.</summary>
        public static IntPtr Send(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            ListView list = Control.FromHandle(hwnd) as ListView;
            if (list == null || msg != LVM_INSERTCOLUMNW)
            {
                return IntPtr.Zero;
            }
            LVCOLUMN column = (LVCOLUMN)Marshal.PtrToStructure(lparam, typeof(LVCOLUMN));
            int index = Math.Min(wparam.ToInt32(), list.Columns.Count);
            list.Columns.Insert(index, column.text, column.cx,
                column.fmt == 1 ? HorizontalAlignment.Right : column.fmt == 2 ? HorizontalAlignment.Center : HorizontalAlignment.Left);
            if (!list.OwnerDraw)
            {
                list.OwnerDraw = true;
                list.DrawColumnHeader += delegate(object sender, DrawListViewColumnHeaderEventArgs e) { e.DrawDefault = true; };
                list.DrawItem += DrawItem;
            }
            return (IntPtr)index;
        }

        private static readonly ConditionalWeakTable<ListView, object> s_HeaderRaised = new ConditionalWeakTable<ListView, object>();

        private static void DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListView list = (ListView)sender;
            // Mono stacks its item area over its header when the list's window is made before its
            // parent's, as the column insert (which asks for the handle) does: once all windows are
            // up, at the first row drawn, the header is raised.
            object raised;
            Control header = typeof(ListView).GetField("header_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list) as Control;
            MethodInfo setZOrder = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("SetZOrder", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (header != null && setZOrder != null && !s_HeaderRaised.TryGetValue(list, out raised))
            {
                s_HeaderRaised.Add(list, list);
                setZOrder.Invoke(null, new object[] { header.Handle, IntPtr.Zero, true, false });
                header.Invalidate();
            }
            NMLVCUSTOMDRAW draw = new NMLVCUSTOMDRAW
            {
                hdr = new NMHDR { hwndFrom = list.Handle, code = NM_CUSTOMDRAW }, dwDrawStage = CDDS_ITEMPREPAINT, dwItemSpec = e.ItemIndex,
                left = e.Bounds.Left, top = e.Bounds.Top, right = e.Bounds.Right, bottom = e.Bounds.Bottom,
            };
            IntPtr lparam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NMLVCUSTOMDRAW)));
            draw.hdc = e.Graphics.GetHdc();
            try
            {
                Marshal.StructureToPtr(draw, lparam, false);
                s_WndProc.Invoke(list, new object[] { Message.Create(list.Handle, OCM_NOTIFY, IntPtr.Zero, lparam) });
            }
            finally
            {
                e.Graphics.ReleaseHdc(draw.hdc);
                Marshal.FreeHGlobal(lparam);
            }
        }
    }
}

/*
 * Polls the X display every 200 ms for a window whose title contains the given text, searching the
 * root window's children and their children. It returns the first matching title it finds. Close
 * also sends that window a WM_PROTOCOLS client message carrying WM_DELETE_WINDOW. Each call opens
 * its own display connection, installs an error handler that ignores X errors, and closes the
 * connection at the end.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// Finds a top window of another process on the X display (Xvfb) by its title and closes it as a
    /// user's click on its close box does (WM_DELETE_WINDOW).
    /// </summary>
    internal static class X11Windows
    {
        /// <summary>
        /// Mirrors the leading fields of Xlib's client message event, with the first two data items
        /// as pointer-sized longs; Size fixes the marshalled length of the whole event record that
        /// XSendEvent reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        private struct XClientMessageEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display;
            public IntPtr window;
            public IntPtr message_type;
            public int format;
            public IntPtr data0;
            public IntPtr data1;
        }

        private const string libX11_ = "libX11.so.6";

        private delegate int XErrorHandler(IntPtr display, IntPtr errorEvent);

        // A window can go away between listing it and reading its title; Xlib's default handler would end the process.
        private static readonly XErrorHandler ignoreErrors_ = delegate { return 0; };

        [DllImport(libX11_)]
        private static extern IntPtr XSetErrorHandler(XErrorHandler handler);

        [DllImport(libX11_)]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport(libX11_)]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport(libX11_)]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport(libX11_)]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        [DllImport(libX11_)]
        private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);

        [DllImport(libX11_)]
        private static extern int XFree(IntPtr data);

        [DllImport(libX11_)]
        private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

        [DllImport(libX11_)]
        private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent e);

        /// <summary>
        /// Waits for a window whose title contains the text.
        /// </summary>
        /// <returns>the window's title, or null when none came within the time</returns>
        internal static string WaitFor(string titlePart, int timeoutMilliseconds)
        {
            return Visit(titlePart, timeoutMilliseconds, false);
        }

        /// <summary>
        /// Waits for a window whose title contains the text and closes it.
        /// </summary>
        /// <returns>the window's title, or null when none came within the time</returns>
        internal static string Close(string titlePart, int timeoutMilliseconds)
        {
            return Visit(titlePart, timeoutMilliseconds, true);
        }

        private static string Visit(string titlePart, int timeoutMilliseconds, bool close)
        {
            // The handler is process-wide in Xlib; holding the delegate in a static field keeps it
            // alive while Xlib keeps its pointer.
            XSetErrorHandler(ignoreErrors_);
            // A null name makes Xlib use the DISPLAY environment variable.
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            try
            {
                // Only sleeps are counted, so the real wait exceeds the timeout by the time the
                // searches take; 60000 allows at most 300 searches.
                for (int waited = 0; waited < timeoutMilliseconds; waited += 200)
                {
                    string title;
                    // Depth 2 covers the root's children and their children.
                    IntPtr window = Find(display, XDefaultRootWindow(display), titlePart, 2, out title);
                    if (window != IntPtr.Zero)
                    {
                        if (close)
                        {
                            XClientMessageEvent e = new XClientMessageEvent();
                            e.type = 33;
                            e.send_event = 1;
                            e.display = display;
                            e.window = window;
                            e.message_type = XInternAtom(display, "WM_PROTOCOLS", false);
                            // Format 32 has the data read as long items, with the WM_DELETE_WINDOW
                            // atom in the first.
                            e.format = 32;
                            e.data0 = XInternAtom(display, "WM_DELETE_WINDOW", false);
                            // An empty event mask sends the event to the client that created the
                            // window.
                            XSendEvent(display, window, false, IntPtr.Zero, ref e);
                        }
                        // Close returns without waiting for the window to go away.
                        return title;
                    }
                    Thread.Sleep(200);
                }
                return null;
            }
            finally
            {
                // Closing the connection flushes Xlib's output buffer, which is what actually
                // sends the queued event.
                XCloseDisplay(display);
            }
        }

        private static IntPtr Find(IntPtr display, IntPtr window, string titlePart, int depth, out string title)
        {
            IntPtr root, parent, children;
            int count;
            title = null;
            if (depth == 0 || XQueryTree(display, window, out root, out parent, out children, out count) == 0)
            {
                return IntPtr.Zero;
            }
            IntPtr found = IntPtr.Zero;
            // Stops at the first match, in the order XQueryTree lists the children: bottom of the
            // stacking order first.
            for (int i = 0; i < count && found == IntPtr.Zero; i++)
            {
                IntPtr child = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                IntPtr name;
                if (XFetchName(display, child, out name) != 0 && name != IntPtr.Zero)
                {
                    string text = Marshal.PtrToStringAnsi(name);
                    XFree(name);
                    if (text.Contains(titlePart))
                    {
                        title = text;
                        found = child;
                        continue;
                    }
                }
                // A child whose title does not match is searched one level deeper; title comes
                // back null if that finds nothing.
                found = Find(display, child, titlePart, depth - 1, out title);
            }
            if (children != IntPtr.Zero)
            {
                XFree(children);
            }
            return found;
        }
    }
}

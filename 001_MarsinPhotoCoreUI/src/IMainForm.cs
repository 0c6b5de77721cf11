/*
 * Describes the application's main window without tying callers to a concrete form. It covers
 * window state, lifecycle and resize events, show/hide/close, the menu, tray and panel controls,
 * and a few UI toggles. The properties, events and three methods have the names and types of
 * System.Windows.Forms.Form members, so a Form subclass inherits them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI
{
    public interface IMainForm
    {
        #region Form Properties

        bool Visible { get; }
        /// <summary>
        /// Handle is the native OS window handle, for calls that need a real window.
        /// </summary>
        IntPtr Handle { get; }
        Icon Icon { get; set; }
        string Text { get; set; }
        FormWindowState WindowState { get; set; }
        Point Location { get; set; }
        Size Size { get; set; }
        Size MinimumSize { get; set; }
        Control ActiveControl { get; set; }
        bool UseWaitCursor { get; set; }

        #endregion

        #region Form Events

        event EventHandler Load;
        event EventHandler Shown;
        event FormClosingEventHandler FormClosing;
        event FormClosedEventHandler FormClosed;
        event EventHandler VisibleChanged;
        event EventHandler SizeChanged;
        event EventHandler ResizeBegin;
        event EventHandler Resize;
        event EventHandler ResizeEnd;

        #endregion

        #region Form Methods

        void Show();
        
        void Hide();

        void Close();

        #endregion

        #region Form Controls

        MenuStrip MainMenu { get; }
        NotifyIcon TrayIcon { get; }
        ContextMenuStrip TrayMenu { get; }
        Panel MainPanel { get; }
        Panel RightPanel { get; }

        #endregion

        #region Common UI customizations

        /// <summary>
        /// Status text, compact mode, wait cursor reset and locking are left to the implementer to
        /// define.
        /// </summary>
        void UpdateStatus(string status); // info string to UI
        void SetCompactMode(bool compactModeOn);
        void ResetWaitCursor();
        void SetLocked(bool locked);

        #endregion
    }
}

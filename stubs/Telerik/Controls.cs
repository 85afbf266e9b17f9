// Stand-in for Telerik UI for WinForms' form, simple controls and containers: each one is the Windows
// Forms control that does the same job, with the Telerik members EFaturaSettings uses.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();

        /// <summary>
        /// Only stored here, and the controls keep the plain Windows Forms look; in Telerik,
        /// setting ThemeName applies that theme to the form.
        /// </summary>
        public string ThemeName { get; set; }

        /// <summary>
        /// Does nothing here, and EndInit does nothing either; in Telerik, BeginInit suspends
        /// element layout and EndInit resumes it.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel()
        {
            AutoSize = true;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadButton : Button, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadTextBoxControl : TextBox, ISupportInitialize
    {
        private RadContextMenu _contextMenu;

        /// <summary>
        /// The menu the text box shows on a right click instead of its own (copy, paste, ...).
        /// </summary>
        public RadContextMenu RadContextMenu
        {
            get { return _contextMenu; }
            set
            {
                _contextMenu = value;
                ContextMenuStrip = value == null ? null : value.Strip;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState toggleState)
        {
            ToggleState = toggleState;
        }

        public ToggleState ToggleState { get; }
    }

    public class RadCheckBox : CheckBox, ISupportInitialize
    {
        public event StateChangedEventHandler ToggleStateChanged;

        public ToggleState ToggleState
        {
            // This ToggleState has no Indeterminate member, although Telerik's does, so an
            // indeterminate CheckState reads back as the undefined value 2.
            get { return (ToggleState)(int)CheckState; }
            set { CheckState = (CheckState)(int)value; }
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(ToggleState));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadSpinEditor : NumericUpDown
    {
    }

    public class GroupBoxHeader : RadElement
    {
    }

    public class RadGroupBox : GroupBox, ISupportInitialize
    {
        public RadGroupBox()
        {
            RootElement = new RootRadElement(new RadElement(new RadElement(new RadElement(), new BorderPrimitive()), new GroupBoxHeader()));
        }

        public RootRadElement RootElement { get; }

        public string HeaderText
        {
            get { return Text; }
            set { Text = value; }
        }

        public RadElement GetChildAt(int index)
        {
            return RootElement.GetChildAt(index);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum StripViewButtons { None }

    public class RadPageViewStripElement : RadElement
    {
        public StripViewButtons StripButtons { get; set; }
    }

    public class RadPageView : TabControl, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement(new RadPageViewStripElement());

        public RadPageViewPage SelectedPage
        {
            get { return SelectedTab as RadPageViewPage; }
            set { SelectedTab = value; }
        }

        public RadElement GetChildAt(int index)
        {
            return RootElement.GetChildAt(index);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadPageViewPage : TabPage
    {
    }

    public class RadScrollablePanel : Panel, ISupportInitialize
    {
        public RadScrollablePanel()
        {
            PanelContainer = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(PanelContainer);
        }

        public Panel PanelContainer { get; }

        public RootRadElement RootElement { get; } = new RootRadElement();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

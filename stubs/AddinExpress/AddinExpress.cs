// Stand-in for Add-in Express (AddinExpress.MSO, AddinExpress.WD), which no package registry serves.
// It keeps what the add-in module and its task pane set: ribbon controls with their properties and
// controls, raising OnClick when clicked; the Word application events, which only Office raises; the
// add-in module base, handed its host application by whoever loads it; and a task pane item that
// creates and shows the form named by TaskPaneClassName from the module's assembly.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public enum ADXOfficeHostApp { ohaWord }

    public enum ADXRibbons : long { msrWordDocument = 1048576 }

    public enum ADXRibbonXControlSize { ADXRibbonXControlSizeRegular, ADXRibbonXControlSizeLarge }

    public interface IRibbonControl
    {
        string Id { get; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);

    public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);

    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error)
        {
            ADXError = error;
        }

        public Exception ADXError { get; }
    }

    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject)
        {
            HostObject = hostObject;
        }

        public object HostObject { get; }
    }

    public class ADXAddinModule : Component
    {
        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }

        public object HostApplication { get; private set; }

        public string AddinName { get; set; }

        public ADXOfficeHostApp SupportedApps { get; set; }

        public AppDomain ADXAppDomain => AppDomain.CurrentDomain;

        public event EventHandler AddinInitialize;

        public event ADXError_EventHandler OnError;

        public virtual IContainer GetContainer() => null;

        public virtual void UninstallControls()
        {
        }

        /// <summary>
        /// Registers nothing in this stub, unlike Add-in Express, whose ADXRegister registers the
        /// add-in with Office when the assembly is registered.
        /// </summary>
        public static void ADXRegister(Type t)
        {
        }

        /// <summary>
        /// Removes nothing in this stub, unlike Add-in Express, whose ADXUnregister removes the
        /// add-in's registration with Office.
        /// </summary>
        public static void ADXUnregister(Type t)
        {
        }

        /// <summary>What the host does when it loads the add-in: hands it the host application, then initialises it.</summary>
        public void ConnectToHost(object hostApplication)
        {
            HostApplication = hostApplication;
            AddinInitialize?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ADXRibbonControl : Component, IRibbonControl
    {
        public ADXRibbonControl(IContainer container)
        {
            container?.Add(this);
        }

        public string Id { get; set; }

        public string Caption { get; set; }

        public ADXRibbons Ribbons { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public Color ImageTransparentColor { get; set; }

        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonButtonGroup : ADXRibbonControl
    {
        public ADXRibbonButtonGroup(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonSeparator : ADXRibbonControl
    {
        public ADXRibbonSeparator(IContainer container) : base(container)
        {
        }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container)
        {
        }

        public int Image { get; set; } = -1;

        public ImageList ImageList { get; set; }

        public Icon Glyph { get; set; }

        public ADXRibbonXControlSize Size { get; set; }

        public bool ToggleButton { get; set; }

        public bool Pressed { get; set; }

        public int Tag { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>What Office does when the user clicks the button: a toggle button flips Pressed first.</summary>
        public void Click()
        {
            if (!Enabled)
            {
                return;
            }
            if (ToggleButton)
            {
                Pressed = !Pressed;
            }
            OnClick?.Invoke(this, this, Pressed);
        }
    }

    public class ADXWordAppEvents : Component
    {
        public ADXWordAppEvents(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// Nothing in this stub raises these events, unlike Add-in Express, where Word's own
        /// document, window and selection events raise them.
        /// </summary>
        public event ADXHostActiveObject_EventHandler DocumentOpen;
        public event ADXHostActiveObject_EventHandler NewDocument;
        public event ADXHostWindow_EventHandler WindowActivate;
        public event EventHandler CommandBarsUpdate;
        public event ADXHostActiveObject_EventHandler ProtectedViewWindowActivate;
        public event ADXHostBeforeAction_EventHandler DocumentBeforeClose;
        public event ADXHostActiveObject_EventHandler WindowSelectionChange;
    }
}

namespace AddinExpress.WD
{
    using AddinExpress.MSO;

    [Flags]
    public enum ADXWordAllowedDropPositions { adxWordDocked_Top = 1, adxWordDocked_Bottom = 2, adxWordDocked_Left = 4, adxWordDocked_Right = 8 }

    public enum ADXWordTaskPanePosition { adxWordTaskPane_Right, adxWordTaskPane_Left, adxWordTaskPane_Top, adxWordTaskPane_Bottom }

    public class ADXWordTaskPane : Form
    {
    }

    public class ADXWordTaskPanesManager : Component
    {
        public ADXWordTaskPanesManager(IContainer container)
        {
            container?.Add(this);
        }

        public List<ADXWordTaskPanesCollectionItem> Items { get; } = new List<ADXWordTaskPanesCollectionItem>();

        public ADXAddinModule Owner { get; private set; }

        public void SetOwner(ADXAddinModule owner)
        {
            Owner = owner;
        }
    }

    public class ADXWordTaskPanesCollectionItem : Component
    {
        public ADXWordTaskPanesCollectionItem(IContainer container)
        {
            container?.Add(this);
        }

        public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }

        public bool AlwaysShowHeader { get; set; }

        public bool CloseButton { get; set; }

        public bool Enabled { get; set; } = true;

        public bool IsDragDropAllowed { get; set; }

        public ADXWordTaskPanePosition Position { get; set; }

        public string TaskPaneClassName { get; set; }

        public bool UseOfficeThemeForBackground { get; set; }

        public ADXWordTaskPane CurrentTaskPaneInstance { get; private set; }

        /// <summary>Creates the pane from the module's assembly when it is not open yet, and shows it.</summary>
        public void ShowTaskPane()
        {
            if (!Enabled)
            {
                return;
            }
            if (CurrentTaskPaneInstance == null || CurrentTaskPaneInstance.IsDisposed)
            {
                Type paneType = ADXAddinModule.CurrentInstance.GetType().Assembly.GetType(TaskPaneClassName, true);
                CurrentTaskPaneInstance = (ADXWordTaskPane)Activator.CreateInstance(paneType);
            }
            CurrentTaskPaneInstance.Show();
        }
    }
}

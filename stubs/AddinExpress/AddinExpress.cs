// Stand-in for Add-in Express (AddinExpress.MSO): only what the add-in calls. The host sets
// HostApplication and HostVersion when it connects a module, reads the ribbon tabs and command
// bars from the module's container, and raises a button's click with RaiseClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    /// <summary>
    /// Every tab, group, bar and button adds itself to the container passed to its constructor, so
    /// the container a module returns from GetContainer holds all of them. The host reads captions,
    /// images and Visible from those components each time it builds the window, and a button's
    /// handlers run only through RaiseClick. Unlike the library, the enums here carry only the
    /// members the add-in uses.
    /// </summary>
    public enum ADXOfficeHostApp { ohaWord }
    public enum ADXRibbons { msrWordDocument }
    public enum ADXRibbonXControlSize { Regular, Large }
    public enum ADXMsoButtonStyle { adxMsoButtonIconAndCaption }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXClick_EventHandler(object sender);

    public interface IRibbonControl
    {
        string Id { get; }
    }

    public class ADXAddinModule : Component
    {
        public const string WordAddinsKey = @"Software\Microsoft\Office\Word\Addins\";

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }
        public object HostApplication { get; set; }
        public string HostVersion { get; set; }
        public string AddinName { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public virtual IContainer GetContainer()
        {
            return null;
        }

        public virtual void UninstallControls()
        {
        }

        /// <summary>Registers the add-in with Word: Word loads it at start-up (LoadBehavior 3).</summary>
        public static void ADXRegister(Type t)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(WordAddinsKey + ProgId(t)))
            {
                key.SetValue("FriendlyName", t.Assembly.GetName().Name);
                key.SetValue("LoadBehavior", 3);
                key.SetValue("Assembly", Path.GetFullPath(t.Assembly.Location));
            }
        }

        public static void ADXUnregister(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(WordAddinsKey + ProgId(t), false);
        }

        private static string ProgId(Type t)
        {
            object[] ids = t.GetCustomAttributes(typeof(ProgIdAttribute), false);
            return ids.Length > 0 ? ((ProgIdAttribute)ids[0]).Value : t.FullName;
        }
    }

    public class ADXRibbonTab : Component
    {
        public ADXRibbonTab(IContainer container)
        {
            container.Add(this);
            Controls = new List<ADXRibbonGroup>();
        }

        public string Caption { get; set; }
        public string Id { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public List<ADXRibbonGroup> Controls { get; private set; }
    }

    public class ADXRibbonGroup : Component
    {
        public ADXRibbonGroup(IContainer container)
        {
            container.Add(this);
            Controls = new List<ADXRibbonButton>();
        }

        public string Caption { get; set; }
        public string Id { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public List<ADXRibbonButton> Controls { get; private set; }
    }

    public class ADXRibbonButton : Component, IRibbonControl
    {
        public ADXRibbonButton(IContainer container)
        {
            container.Add(this);
            Visible = true;
        }

        public string Caption { get; set; }
        public string Id { get; set; }
        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public object Tag { get; set; }
        public string ScreenTip { get; set; }
        public bool Visible { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>Raises OnClick as a person's click on the ribbon button does.</summary>
        public void RaiseClick()
        {
            if (OnClick != null)
                OnClick(this, this, false);
        }
    }

    public class ADXCommandBar : Component
    {
        public ADXCommandBar(IContainer container)
        {
            container.Add(this);
            Controls = new List<ADXCommandBarButton>();
        }

        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public List<ADXCommandBarButton> Controls { get; private set; }
    }

    public class ADXCommandBarButton : Component
    {
        public ADXCommandBarButton(IContainer container)
        {
            container.Add(this);
            Visible = true;
        }

        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public string ShortcutText { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public bool Temporary { get; set; }
        public string TooltipText { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get; set; }

        public event ADXClick_EventHandler Click;

        /// <summary>Raises Click as a person's click on the command bar button does.</summary>
        public void RaiseClick()
        {
            if (Click != null)
                Click(this);
        }
    }
}

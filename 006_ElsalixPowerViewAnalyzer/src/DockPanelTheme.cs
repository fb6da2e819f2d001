using System;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Theme of the program's dock panels. The docking library shows no content until a theme is
    /// set, and its built-in default theme is internal, so this theme hands the extender one
    /// instance of each factory of the default theme, matched to each factory property by type.
    /// The auto-hide strip covers the whole panel and is cut to its edge tabs by a window region,
    /// which Mono's X11 windows do not apply: there it hid the docked tool windows lying under it,
    /// so the strip is kept beneath every other control of its panel.
    /// </summary>
    internal class DockPanelTheme : ThemeBase
    {
        public DockPanelTheme()
        {
            Type defaultTheme = typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme", true);
            Type[] factories = defaultTheme.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic);
            foreach (PropertyInfo property in typeof(DockPanelExtender).GetProperties())
            {
                if (!property.CanWrite)
                    continue;
                foreach (Type factory in factories)
                {
                    if (!factory.IsAbstract && property.PropertyType.IsAssignableFrom(factory))
                    {
                        property.SetValue(Extender, Activator.CreateInstance(factory, true), null);
                        break;
                    }
                }
            }
            Extender.AutoHideStripFactory = new AutoHideStripBeneathFactory(Extender.AutoHideStripFactory);
        }

        private class AutoHideStripBeneathFactory : DockPanelExtender.IAutoHideStripFactory
        {
            private readonly DockPanelExtender.IAutoHideStripFactory _factory;

            public AutoHideStripBeneathFactory(DockPanelExtender.IAutoHideStripFactory factory)
            {
                _factory = factory;
            }

            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                AutoHideStripBase strip = _factory.CreateAutoHideStrip(panel);
                ControlEventHandler sendBack = delegate { strip.SendToBack(); };
                panel.ControlAdded += sendBack;
                strip.Disposed += delegate { panel.ControlAdded -= sendBack; };
                return strip;
            }
        }
    }
}

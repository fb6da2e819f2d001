using System;
using System.Reflection;
using WeifenLuo.WinFormsUI.Docking;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Theme of the program's dock panels. The docking library shows no content until a theme is
    /// set, and its built-in default theme is internal, so this theme hands the extender one
    /// instance of each factory of the default theme, matched to each factory property by type.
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
        }
    }
}

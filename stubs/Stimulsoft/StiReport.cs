// Stand-in for the Stimulsoft Reports report: loads a plain XML template (title and declared
// variables), keeps the variables and data that the program gives it, and shows them in a plain
// window instead of rendering pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Report
{
    public class StiReport
    {
        private readonly StiDictionary _dictionary = new StiDictionary();
        private readonly Dictionary<string, object> _dataStore = new Dictionary<string, object>();

        /// <summary>
        /// The template's title, localized through the globalization manager when it has a text
        /// of that name.
        /// </summary>
        public string ReportName { get; set; }
        public IStiGlobalizationManager GlobalizationManager { get; set; }
        public bool IsEditedInViewer { get; set; }
        public bool CacheAllData { get; set; }

        public StiDictionary Dictionary { get { return _dictionary; } }

        /// <summary>
        /// The registered data sources by name, in the order they were registered.
        /// </summary>
        public IDictionary<string, object> DataStore { get { return _dataStore; } }

        public StiReport()
        {
            ReportName = string.Empty;
        }

        /// <summary>
        /// Reads a template of the form
        /// &lt;Report Title="name"&gt;&lt;Variable Name="n" Type="Boolean" Value="False"/&gt;&lt;/Report&gt;;
        /// Type is a System type name and defaults to String. A missing resource throws.
        /// </summary>
        public void LoadReportFromResource(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new FileNotFoundException("Report template not found in " + assembly.GetName().Name, resourceName);
                Load(XDocument.Load(stream).Root);
            }
        }

        private void Load(XElement root)
        {
            string title = (string)root.Attribute("Title") ?? string.Empty;
            string localized = GlobalizationManager != null && title.Length > 0 ? GlobalizationManager.GetString(title) : null;
            ReportName = localized ?? title;

            foreach (var element in root.Elements("Variable"))
            {
                string typeName = (string)element.Attribute("Type") ?? "String";
                object value = Convert.ChangeType((string)element.Attribute("Value") ?? string.Empty, Type.GetType("System." + typeName, true));
                _dictionary.Variables.Add(new StiVariable((string)element.Attribute("Category") ?? string.Empty, (string)element.Attribute("Name"), value));
            }
        }

        /// <summary>
        /// Keeps the data under the name; registering a name again replaces its data.
        /// </summary>
        public void RegData(string name, object data)
        {
            _dataStore[name] = data;
        }

        /// <summary>
        /// Opens a window listing the title, the variables and the rows of each data source.
        /// </summary>
        public void Show(bool dialog)
        {
            var form = new StiViewerForm(this);
            if (dialog)
            {
                using (form)
                    form.ShowDialog();
            }
            else
            {
                form.Show();
            }
        }
    }
}

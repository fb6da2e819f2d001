/*
 * Shows the properties of the current record in a RecordInfoPanel, and supplies a print report
 * part, a rich RTF report part and a Copy command for the same data. Update stores the node's
 * RecordInfo and passes it to the panel, so the panel must already exist through
 * GetDefaultGuiControl or SetSupportedGuiControl. InitInternal subscribes to the panel's
 * StartedEditing event so the main toolstrip is refreshed while a field is being edited, and
 * Dispose removes that subscription. Each report part is built from whatever _recordInfo holds
 * when the property is read. The clipboard provider is chosen on every access, depending on
 * whether a text box inside the panel has focus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DW.RtfWriter;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Controls.CommonCommands;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
  internal class RecordInfoView : SingleView
  {
    /// <summary>
    /// Null until the first Update. ContainsData and InfoReport both test it for null.
    /// </summary>
    private RecordInfo _recordInfo;
    private RecordInfoPanel _panel;
    /// <summary>
    /// Created once in the constructor and returned whenever the panel's focused control is not a
    /// TextBox.
    /// </summary>
    private readonly RecInfoClipboardProvider _recInfoClipboardMenuProvider;

    /// <summary>
    /// Print-report part that keeps a reference to the RecordInfo it was constructed with, so a
    /// later Update of the view does not change it.
    /// </summary>
    private class InfoReport : ISimpleReportComponent
    {
      private readonly RecordInfo _recordInfo;

      public InfoReport(RecordInfo recordInfo)
      {
        _recordInfo = recordInfo;
      }

      public string Name
      {
        get { return Localization.GetString("ViewNameProperties"); }
      }

      public bool IsRecordSupported(Presentation.IDataNodeView recordNode)
      {
        return true;
      }

      public bool ShouldIncludeByDefault
      {
        get { return true; }
      }

      public void AppendComponent(ReportPrinting.PrintReportBuilder reportBuilder)
      {
        // With no record loaded, the part adds nothing to the report instead of failing.
        if (_recordInfo != null)
        {
          reportBuilder.AddText(_recordInfo.Name, ReportPrinting.TextStyle.Heading1);
          reportBuilder.AddText(_recordInfo.Details);
          if (!string.IsNullOrEmpty(_recordInfo.CustomDescription))
            reportBuilder.AddText(_recordInfo.CustomDescription);

          var hierTable = new RecordInfoTable(_recordInfo, true);
          var renderer = new RecordInfoTableRenderer();
          // The same table and renderer go to both the calculator and the section, so the layout
          // is computed with the renderer that draws it.
          var calc = new Common.HierarchicalTableCalculator(hierTable, renderer);

          reportBuilder.AddSection(new ReportPrinting.SectionHierachicalTable(hierTable, renderer, calc));
        }
      }

      public int ComponentPrintOrder
      {
        get { return -10000; }
      }
    }

    private class RichInfoReport : IRichReportComponent
    {
      private readonly RecordInfo _recordInfo;

      public RichInfoReport(RecordInfo recordInfo)
      {
        _recordInfo = recordInfo;
      }

      /// <summary>
      /// Dereferences _recordInfo without a check, so it expects a loaded record. It writes the
      /// title, the subtitle and a blank paragraph, then the optional description followed by a
      /// blank, then the caption, and last the localized, named hierarchical table.
      /// </summary>
      public void Render(RtfDocument rtb)
      {
        rtb.AddParagraph(_recordInfo.Name, rtb.Styles.Title);
        rtb.AddParagraph(_recordInfo.Details, rtb.Styles.Subtitle);
        rtb.AddParagraph();

        if (!string.IsNullOrEmpty(_recordInfo.CustomDescription))
        {
          rtb.AddParagraph(_recordInfo.CustomDescription, rtb.Styles.Default);
          rtb.AddParagraph();
        }

        rtb.AddParagraph(Localization.GetReportAutomaticallyGenerated(), rtb.Styles.FigureCaption);
        rtb.AddParagraph(Environment.NewLine);

        var recInfoReportPart = new Presentation.RtfReport.RtfHierarchicalTableRenderer(
          new Elsalix.PowerView.Common.NamedHierarchicalTable(
            new RecordInfoTable(_recordInfo, false), Localization.GetString("RichReportRecordInfo")));
        recInfoReportPart.AppendToDocument(rtb);
      }

      public int ComponentPrintOrder
      {
        get { return 100; }
      }

      public string Name
      {
        get { return Localization.GetString("ViewNameProperties"); }
      }
    }

    private class RecInfoClipboardProvider : BasicClipboardMenuProvider
    {
      private readonly RecordInfoView _parent;

      public RecInfoClipboardProvider(RecordInfoView parent)
      {
        _parent = parent;
      }

      protected override ClipboardCommandType ItemsToEnable
      {
        get { return ClipboardCommandType.Copy; }
      }

      /// <summary>
      /// Only Copy is enabled, so the clicked type is not inspected. For a record with one group
      /// "G" holding item "A"="1", the text is the name, details and description lines, then an
      /// empty line, "G" and "A: 1". The description line is written even when it is empty.
      /// </summary>
      protected override void MenuClicked(ClipboardCommandType typeOfClickedItem)
      {
        var sb = new StringBuilder();
        sb.AppendLine(_parent._recordInfo.Name);
        sb.AppendLine(_parent._recordInfo.Details);
        sb.AppendLine(_parent._recordInfo.CustomDescription);

        var groups = _parent._recordInfo.InfoGroups;
        foreach (var group in groups)
        {
          sb.AppendLine();
          sb.AppendLine(group.Name);
          foreach (var item in group.InfoItems)
          {
            sb.Append(item.Name);
            sb.Append(": ");
            sb.AppendLine(item.Value);
          }
        }
        // Replaces the clipboard contents with the assembled plain text.
        System.Windows.Forms.Clipboard.SetText(sb.ToString());
      }
    }


    public override Control Control
    {
      get { return _panel; }
    }

    protected override void Dispose(bool disposing)
    {
      // Unsubscribing before base disposal stops the panel from calling back into a disposed view.
      DetachHandlers();
      
      base.Dispose(disposing);
    }

    private void AttachHandlers()
    {
      if (_panel != null)
      {
        _panel.StartedEditing += _panel_StartedEditing;
      }
    }

    private void DetachHandlers()
    {
      if (_panel != null)
      {
        _panel.StartedEditing -= _panel_StartedEditing;
      }
    }

    private void _panel_StartedEditing(object sender, EventArgs e)
    {
      // Refreshes the main toolstrip so its commands reflect the editing state that has just
      // begun.
      MDIParentForm.MainForm.UpdateToolstrip();
    }

    public RecordInfoView()
    {
      _recInfoClipboardMenuProvider = new RecInfoClipboardProvider(this);
    }

    public override void SetSupportedGuiControl(Control control)
    {
      // With "as", any control that is not a RecordInfoPanel leaves _panel null.
      _panel = control as RecordInfoPanel;
    }

    public override bool IsDataSupported(DataNodeType dataNodeType)
    {
      // Bit-flag test: true whenever the RecordFilter flag is set, even when other flags are set
      // as well.
      return ((dataNodeType & DataNodeType.RecordFilter) > 0);
    }

    public override Control GetDefaultGuiControl()
    {
      _panel = new RecordInfoPanel();
      return _panel;
    }

    public override bool IsRecordSupported(IDataNodeView recordDataNode)
    {
      return true;
    }

    public override bool ContainsData
    {
      get { return _recordInfo != null; }
    }

    protected override void InitInternal()
    {
      AttachHandlers();
    }

    public override void Update(Presentation.IDataNodeView dataNode)
    {
      // _panel must be set first; the panel receives the new record and is invalidated so that it
      // repaints.
      _recordInfo = dataNode.RecordInfo;
      _panel.SetRecordInfo(_recordInfo);
      _panel.Invalidate();
    }

    public override bool IsStatic
    {
      get { return true; }
    }

    public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
    {
      get
      {
        // Each read wraps the current record in a new single-item sequence.
        return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new InfoReport(_recordInfo));
      }
    }

    public override IRichReportComponent RichReportComponent
    {
      get
      {
        return new RichInfoReport(_recordInfo);
      }
    }

    public override IClipboardMenuProvider ClipboardMenuProvider
    {
      get 
      {
        Common.Log.WriteLine(this, "ClipboardMP");
        // When a text box in the panel has focus, copy and paste act on that box through the main
        // form's command manager. Otherwise the whole record is copied as text.
        if (_panel.ActiveControl is TextBox)
        {
          Common.Log.WriteLine(this, "text box clipboard");
          return new TextBoxClipboardMenuProvider(MDIParentForm.MainForm.CommandManager, new TextBoxEditableWrapper((TextBox)_panel.ActiveControl));
        }
        else
        {
          Common.Log.WriteLine(this, "rec. info clipboard");
          return _recInfoClipboardMenuProvider;
        }
      }
    }

    public override string Text
    {
      get { return Localization.GetString("ViewNameProperties"); }
    }

    public override string Name
    {
      // Text is localized for display, while Name uses the invariant string, so it stays the same
      // in every language.
      get { return Localization.GetInvariantString("ViewNameProperties"); }
    }

    public override int SortOrder
    {
      get { return 100; }
    }

    public override int FocusPriority
    {
      get { return 1000; }
    }
  }
}

/*
 * A dialog that shifts a record's start and stop times by an offset given as a number plus a unit.
 * Changing the offset or unit starts a one-millisecond timer, and its tick rebuilds both new times
 * from the previous times. Editing the start or stop box instead turns the difference into an
 * offset and unit, then recomputes the other end. The updatingInProgress flag stops the
 * TextChanged events raised by these updates from starting further updates. Apply and OK push the
 * new times into the PQRecordProperties object, and those times become the new baseline.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using System.Linq;


namespace Elsalix.PowerView.Analyzer
{
  public class TimeShift : Form
  {
    /// <summary>
    /// The baseline that every offset is applied to. It changes only on construction and in
    /// ApplyChanges.
    /// </summary>
    DateTime previousStartTime;
    DateTime previousStopTime;
    /// <summary>
    /// Candidate times shown in the edit boxes. They are always derived from the baseline, so
    /// offsets never add up across edits.
    /// </summary>
    DateTime newStartTime;
    DateTime newStopTime;
    string dateTimeFormat;
    PQRecordProperties pqRecordProperties;

    /// <summary>
    /// Set while code writes into the inputs, so that the TextChanged handlers return at once
    /// instead of answering their own updates.
    /// </summary>
    bool updatingInProgress;
    /// <summary>
    /// One-shot deferral timer. Several starts before a tick still produce a single tick, because
    /// the tick stops the timer first.
    /// </summary>
    Timer timer;

    IContainer components;

    #region LocalizationHelpers

    /// <summary>
    /// The resource key is the prefix plus the enum name, for example Days gives
    /// "TimeOffsetUnitDays".
    /// </summary>
    static string GetLocalizedTimeBaseName(TimeBase t)
    {
      return Localization.GetString(@"TimeOffsetUnit" + t);
    }

    static IEnumerable<string> GetLocalizedTimeBaseNames()
    {
      foreach (var value in Enum.GetValues(typeof(TimeBase)))
      {
        yield return GetLocalizedTimeBaseName((TimeBase)value);
      }
    }

    /// <summary>
    /// For each pattern, the pattern is cut down from the right until some prefix of it appears in
    /// the format, and every match is widened. For example, in "M/d/yyyy" the pattern "MM" is cut
    /// to "M", which gives "MM/d/yyyy". A pattern with no prefix present is skipped.
    /// </summary>
    string AdjustDigits(string formatString, params string[] formatChars)
    {
      foreach (var cycle in formatChars)
      {
        var check = (string)cycle.Clone();
        while ((check.Length > 0) && !formatString.Contains(check))
          check = check.Remove(check.Length - 1);
        if ((check.Length > 0) && (check != cycle))
        {
          formatString = formatString.Replace(check, cycle);
        }
      }
      return formatString;
    }

    /// <summary>
    /// Each pattern becomes a run of '0', which is a required digit in a MaskedTextBox mask, so
    /// "MM/dd/yyyy HH:mm:ss.fff" gives "00/00/0000 00:00:00.000".
    /// </summary>
    string CreateMask(string formatString, params string[] formatChars)
    {
      foreach (var check in formatChars)
      {
        formatString = formatString.Replace(check, new string('0', check.Length));
      }
      return formatString;
    }
    #endregion

    public TimeShift()
    {
      Font = System.Drawing.SystemFonts.MessageBoxFont;
      InitializeComponent();
      
      timer = new Timer();
      timer.Tick += new EventHandler(timer_Tick);
      timer.Interval = 1;
      
      // The format is widened to fixed-width fields first, so the mask, the displayed text and
      // TryParseExact in GetDeltaTime all line up.
      dateTimeFormat = AdjustDigits(Localization.LongDateTimeWithMs, "MM", "dd", "yyyy", "HH", "hh", "mm", "ss", "fff");
      string temp = Localization.GetString("TimeShiftLblHelpTxt").Replace("{LONG_DATETIME}", "{0}");
      temp = string.Format(temp, dateTimeFormat);
      lblHelp.Text = temp;

      var mask = CreateMask(dateTimeFormat, "MM", "dd", "yyyy", "HH", "hh", "mm", "ss", "fff");
      tbStartTimeInput.Mask = mask;
      tbStopTimeInput.Mask = mask;

      foreach (var item in GetLocalizedTimeBaseNames())
      {
        comboTimeBase.Items.Add(item);
      }
      // Selecting the unit raises SelectedIndexChanged and starts the timer. The tick runs only
      // once the message loop runs, after the full constructor chain has set the times.
      ActualTimeBase = TimeBase.Milliseconds;
    }

    /// <summary>
    /// Runs one deferred recompute from the offset. If the offset cannot be parsed or the date
    /// arithmetic goes out of range, the new times fall back to the baseline and the boxes are
    /// reset.
    /// </summary>
    void timer_Tick(object sender, EventArgs e)
    {
      timer.Stop();
      if (updatingInProgress)
        return;

      try
      {
        updatingInProgress = true;
        CalculateStartStopTime();

        UpdateStartTimeInput();
        UpdateStopTimeInput();
        EnableOrDisableApplyBtn();

      }
      catch (Exception ex)
      {
        Common.Log.WriteException(this, ex);
        //If exception occurs than reset GUI to previous state
        newStartTime = previousStartTime;
        newStopTime = previousStopTime;
        InitStartStopTimeInputs();
        EnableOrDisableApplyBtn();
      }
      finally
      {
        updatingInProgress = false;
      }

    }

    /// <summary>
    /// Maps the selected localized text back to the enum. Unknown text falls back to Milliseconds.
    /// The setter selects the matching item, which raises SelectedIndexChanged when the index
    /// changes.
    /// </summary>
    TimeBase ActualTimeBase
    {
      get
      {
        try
        {
          return Common.EnumHelper<TimeBase>.ParseLocalized(comboTimeBase.Text, GetLocalizedTimeBaseName);
        }
        catch (ArgumentOutOfRangeException ex)
        {
          Common.Log.WriteException(this, @"Unable to find appropriate TimeBase enum", ex);
          return TimeBase.Milliseconds;
        }
      }
      set
      {
        var index = Common.Utility.FindMatch(comboTimeBase, value, GetLocalizedTimeBaseName);
        comboTimeBase.SelectedIndex = index;
      }
    }

    public TimeShift(PQRecordProperties pqRecordProperties)
      : this()
    {
      this.pqRecordProperties = pqRecordProperties;

      this.lblRecordName.Text = pqRecordProperties.Name;
      
      previousStartTime = pqRecordProperties.ActualStartTime;
      previousStopTime = pqRecordProperties.ActualStopTime;
      newStartTime = pqRecordProperties.ActualStartTime;
      newStopTime = pqRecordProperties.ActualStopTime;

      tbTimeOffsetInput.Text = "0";
      InitStartStopTimeInputs();
    }

    /// <summary>
    /// Writing the baseline into the boxes raises TextChanged. The delta against the baseline is
    /// then zero, so the handlers do nothing.
    /// </summary>
    void InitStartStopTimeInputs()
    {
      lblPreviousStartTime.Text = Localization.GetLongDateTimeWithMs(previousStartTime);
      lblPreviousStopTime.Text = Localization.GetLongDateTimeWithMs(previousStopTime);

      tbStartTimeInput.Text = previousStartTime.ToString(dateTimeFormat);
      tbStopTimeInput.Text = previousStopTime.ToString(dateTimeFormat);

    }

    void UpdateStartTimeInput()
    {
      tbStartTimeInput.Text = newStartTime.ToString(dateTimeFormat);
    }

    void UpdateStopTimeInput()
    {
      tbStopTimeInput.Text = newStopTime.ToString(dateTimeFormat);
    }

    /// <summary>
    /// Picks the largest of Days, Hours, Minutes and Seconds in which the delta is a whole number,
    /// otherwise Milliseconds. For 90 minutes, TotalDays is 0.0625 and TotalHours is 1.5, but
    /// TotalMinutes is 90, so the result is Minutes with "90". Weeks, Months and Years are never
    /// chosen. The controls are written only when the unit or the text differs.
    /// </summary>
    void UpdateOffsetInput(TimeSpan deltaTime)
    {
      var currentBase = ActualTimeBase;
      TimeBase minBase;
      var currentValue = tbTimeOffsetInput.Text;
      string minValue;
      
      if (deltaTime.TotalDays == Math.Round(deltaTime.TotalDays, MidpointRounding.AwayFromZero))
      {
        minBase = TimeBase.Days;
        minValue = deltaTime.TotalDays.ToString();
      }
      else if (deltaTime.TotalHours == Math.Round(deltaTime.TotalHours, MidpointRounding.AwayFromZero))
      {
        minBase = TimeBase.Hours;
        minValue = deltaTime.TotalHours.ToString();
      }
      else if (deltaTime.TotalMinutes == Math.Round(deltaTime.TotalMinutes, MidpointRounding.AwayFromZero))
      {
        minBase = TimeBase.Minutes;
        minValue = deltaTime.TotalMinutes.ToString();
      }
      else if (deltaTime.TotalSeconds == Math.Round(deltaTime.TotalSeconds, MidpointRounding.AwayFromZero))
      {
        minBase = TimeBase.Seconds;
        minValue = deltaTime.TotalSeconds.ToString();
      }
      else
      {
        minBase = TimeBase.Milliseconds;
        minValue = deltaTime.TotalMilliseconds.ToString();
      }
      
      if ((currentBase != minBase) || (currentValue != minValue))
      {
        ActualTimeBase = minBase;
        tbTimeOffsetInput.Text = minValue;
      }
    }

    /// <summary>
    /// The offset text is parsed and rounded away from zero, so "2.5" becomes 3. That whole number
    /// is added to both baseline times in the selected unit. Weeks are 7 days, and Months and Years
    /// go through Convert.ToInt32 for AddMonths and AddYears.
    /// </summary>
    void CalculateStartStopTime()
    {
      double timeToAdd = 0;
      if (tbTimeOffsetInput.Text != null)
      {
        timeToAdd = Math.Round(double.Parse(tbTimeOffsetInput.Text), MidpointRounding.AwayFromZero);
      }

      switch (ActualTimeBase)
      {
        case TimeBase.Milliseconds:
          {
            newStartTime = previousStartTime.AddMilliseconds(timeToAdd);
            newStopTime = previousStopTime.AddMilliseconds(timeToAdd);
            break;
          }
        case TimeBase.Seconds:
          {
            newStartTime = previousStartTime.AddSeconds(timeToAdd);
            newStopTime = previousStopTime.AddSeconds(timeToAdd);
            break;
          }
        case TimeBase.Minutes:
          {
            newStartTime = previousStartTime.AddMinutes(timeToAdd);
            newStopTime = previousStopTime.AddMinutes(timeToAdd);
            break;
          }
        case TimeBase.Hours:
          {
            newStartTime = previousStartTime.AddHours(timeToAdd);
            newStopTime = previousStopTime.AddHours(timeToAdd);
            break;
          }
        case TimeBase.Days:
          {
            newStartTime = previousStartTime.AddDays(timeToAdd);
            newStopTime = previousStopTime.AddDays(timeToAdd);
            break;
          }
        case TimeBase.Weeks:
          {
            newStartTime = previousStartTime.AddDays(7 * timeToAdd);
            newStopTime = previousStopTime.AddDays(7 * timeToAdd);
            break;
          }
        case TimeBase.Months:
          {
            newStartTime = previousStartTime.AddMonths(Convert.ToInt32(timeToAdd));
            newStopTime = previousStopTime.AddMonths(Convert.ToInt32(timeToAdd));
            break;
          }
        case TimeBase.Years:
          {
            newStartTime = previousStartTime.AddYears(Convert.ToInt32(timeToAdd));
            newStopTime = previousStopTime.AddYears(Convert.ToInt32(timeToAdd));
            break;
          }
      }
    }

    /// <summary>
    /// A unit change is handled the same way as an offset change, through the timer.
    /// </summary>
    private void comboTimeBase_SelectedIndexChanged(object sender, EventArgs e)
    {
      TimeOffsetInput_ValueChanged(sender, e);
    }

    /// <summary>
    /// Parses the box text exactly in dateTimeFormat with the current culture. Text that does not
    /// parse gives a zero span, which callers read as no change. For example, a baseline of
    /// 10:00:00.000 and the text 10:00:01.500 give 1.5 seconds.
    /// </summary>
    TimeSpan GetDeltaTime(DateTime previousTime, string newTime)
    {
      DateTime tmpTime;
      if (DateTime.TryParseExact(newTime, dateTimeFormat, null, System.Globalization.DateTimeStyles.None, out tmpTime))
      {
        return tmpTime.Subtract(previousTime);
      }
      return new TimeSpan();
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      ApplyChanges();
    }

    /// <summary>
    /// Commits only when the start time moved. The new times become the baseline and are written to
    /// the record, and the offset returns to 0 because it is now measured from that baseline.
    /// </summary>
    private void ApplyChanges()
    {
      // Check if time was changed
      if (previousStartTime != newStartTime)
      {
        previousStartTime = newStartTime;
        previousStopTime = newStopTime;

        pqRecordProperties.ActualStartTime = newStartTime;
        pqRecordProperties.ActualStopTime = newStopTime;

        InitStartStopTimeInputs();
        tbTimeOffsetInput.Text = "0";
      }
    }

    /// <summary>
    /// Only the start times are compared. Both ends are built from the same offset.
    /// </summary>
    void EnableOrDisableApplyBtn()
    {
      if (previousStartTime != newStartTime)
        btnApply.Enabled = true;
      else
        btnApply.Enabled = false;
    }

    /// <summary>
    /// A user edit of the start box is turned into an offset. Only the stop box is rewritten, so
    /// the text the user is typing is left in place. A zero or unparseable delta skips the whole
    /// update.
    /// </summary>
    void StartTimeInput_TextChanged(object sender, EventArgs e)
    {
      if (updatingInProgress)
        return;


      try
      {
        updatingInProgress = true;
        var delta = GetDeltaTime(previousStartTime, tbStartTimeInput.Text);
        if (!(delta.TotalMilliseconds == 0))
        {
          UpdateOffsetInput(delta);
          CalculateStartStopTime();

          UpdateStopTimeInput();
          EnableOrDisableApplyBtn();
        }
      }
      finally
      {
        updatingInProgress = false;
      }
    }

    /// <summary>
    /// Mirrors the start handler: the stop box drives the offset, and only the start box is
    /// rewritten.
    /// </summary>
    void StopTimeInput_TextChanged(object sender, EventArgs e)
    {
      if (updatingInProgress)
        return;

      try
      {
        updatingInProgress = true;
        var delta = GetDeltaTime(previousStopTime, tbStopTimeInput.Text);
        if (!(delta.TotalMilliseconds == 0))
        {
          UpdateOffsetInput(delta);
          CalculateStartStopTime();

          UpdateStartTimeInput();
          EnableOrDisableApplyBtn();
        }
      }
      finally
      {
        updatingInProgress = false;
      }
    }

    void TimeOffsetInput_ValueChanged(object sender, EventArgs e)
    {
      timer.Start();
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      ApplyChanges();
    }

    

    /// <summary>
    /// Validate commits the typed digits into Value before the timer tick reads the offset.
    /// </summary>
    void TimeOffsetInput_KeyPress(object sender, KeyPressEventArgs e)
    {
      tbTimeOffsetInput.Validate();
      var timeToAdd = tbTimeOffsetInput.Value.ToString();
      timer.Start();
    }

    private void TimeOffsetInput_Validated(object sender, EventArgs e)
    {
      var timeToAdd = tbTimeOffsetInput.Value.ToString();
      timer.Start();
    }

    /// <summary>
    /// The timer is not added to components, so it is detached and disposed here by hand.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (timer != null)
      {
        timer.Tick -= new EventHandler(timer_Tick);
        timer.Dispose();
        timer = null;
      }
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Designer layout built from resources. It wires TextChanged on both time boxes, ValueChanged,
    /// Validated and KeyPress on the offset, SelectedIndexChanged on the unit, and Click on Apply
    /// and OK. Cancel and OK also set the dialog result.
    /// </summary>
    void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeShift));
      this.lblRecordName = new Label();
      this.groupBoxDownloaded = new GroupBox();
      this.lblPreviousStopTime = new Label();
      this.lblDownStop = new Label();
      this.lblPreviousStartTime = new Label();
      this.lblDownStart = new Label();
      this.groupBoxNew = new GroupBox();
      this.tbStopTimeInput = new MaskedTextBox();
      this.tbStartTimeInput = new MaskedTextBox();
      this.lblNewStop = new Label();
      this.lblNewStart = new Label();
      this.lblHelp = new Label();
      this.btnCancel = new Button();
      this.btnApply = new Button();
      this.btnOk = new Button();
      this.groupBox1 = new GroupBox();
      this.tbTimeOffsetInput = new NumericUpDown();
      this.comboTimeBase = new ComboBox();
      this.lblTimeOffset = new Label();
      this.groupBoxDownloaded.SuspendLayout();
      this.groupBoxNew.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((ISupportInitialize)(this.tbTimeOffsetInput)).BeginInit();
      this.SuspendLayout();
      // 
      // lblRecordName
      // 
      this.lblRecordName.AccessibleDescription = null;
      this.lblRecordName.AccessibleName = null;
      resources.ApplyResources(this.lblRecordName, "lblRecordName");
      this.lblRecordName.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lblRecordName.Name = "lblRecordName";
      // 
      // groupBoxDownloaded
      // 
      this.groupBoxDownloaded.AccessibleDescription = null;
      this.groupBoxDownloaded.AccessibleName = null;
      resources.ApplyResources(this.groupBoxDownloaded, "groupBoxDownloaded");
      this.groupBoxDownloaded.BackgroundImage = null;
      this.groupBoxDownloaded.Controls.Add(this.lblPreviousStopTime);
      this.groupBoxDownloaded.Controls.Add(this.lblDownStop);
      this.groupBoxDownloaded.Controls.Add(this.lblPreviousStartTime);
      this.groupBoxDownloaded.Controls.Add(this.lblDownStart);
      this.groupBoxDownloaded.Font = null;
      this.groupBoxDownloaded.Name = "groupBoxDownloaded";
      this.groupBoxDownloaded.TabStop = false;
      // 
      // lblPreviousStopTime
      // 
      this.lblPreviousStopTime.AccessibleDescription = null;
      this.lblPreviousStopTime.AccessibleName = null;
      resources.ApplyResources(this.lblPreviousStopTime, "lblPreviousStopTime");
      this.lblPreviousStopTime.Font = null;
      this.lblPreviousStopTime.Name = "lblPreviousStopTime";
      // 
      // lblDownStop
      // 
      this.lblDownStop.AccessibleDescription = null;
      this.lblDownStop.AccessibleName = null;
      resources.ApplyResources(this.lblDownStop, "lblDownStop");
      this.lblDownStop.Font = null;
      this.lblDownStop.Name = "lblDownStop";
      // 
      // lblPreviousStartTime
      // 
      this.lblPreviousStartTime.AccessibleDescription = null;
      this.lblPreviousStartTime.AccessibleName = null;
      resources.ApplyResources(this.lblPreviousStartTime, "lblPreviousStartTime");
      this.lblPreviousStartTime.Font = null;
      this.lblPreviousStartTime.Name = "lblPreviousStartTime";
      // 
      // lblDownStart
      // 
      this.lblDownStart.AccessibleDescription = null;
      this.lblDownStart.AccessibleName = null;
      resources.ApplyResources(this.lblDownStart, "lblDownStart");
      this.lblDownStart.Font = null;
      this.lblDownStart.Name = "lblDownStart";
      // 
      // groupBoxNew
      // 
      this.groupBoxNew.AccessibleDescription = null;
      this.groupBoxNew.AccessibleName = null;
      resources.ApplyResources(this.groupBoxNew, "groupBoxNew");
      this.groupBoxNew.BackgroundImage = null;
      this.groupBoxNew.Controls.Add(this.tbStopTimeInput);
      this.groupBoxNew.Controls.Add(this.tbStartTimeInput);
      this.groupBoxNew.Controls.Add(this.lblNewStop);
      this.groupBoxNew.Controls.Add(this.lblNewStart);
      this.groupBoxNew.Font = null;
      this.groupBoxNew.Name = "groupBoxNew";
      this.groupBoxNew.TabStop = false;
      // 
      // tbStopTimeInput
      // 
      this.tbStopTimeInput.AccessibleDescription = null;
      this.tbStopTimeInput.AccessibleName = null;
      resources.ApplyResources(this.tbStopTimeInput, "tbStopTimeInput");
      this.tbStopTimeInput.BackgroundImage = null;
      this.tbStopTimeInput.Culture = new System.Globalization.CultureInfo("");
      this.tbStopTimeInput.Font = null;
      this.tbStopTimeInput.Name = "tbStopTimeInput";
      this.tbStopTimeInput.TextChanged += new EventHandler(StopTimeInput_TextChanged);
      // 
      // tbStartTimeInput
      // 
      this.tbStartTimeInput.AccessibleDescription = null;
      this.tbStartTimeInput.AccessibleName = null;
      resources.ApplyResources(this.tbStartTimeInput, "tbStartTimeInput");
      this.tbStartTimeInput.BackgroundImage = null;
      this.tbStartTimeInput.Culture = new System.Globalization.CultureInfo("");
      this.tbStartTimeInput.Font = null;

      this.tbStartTimeInput.Name = "tbStartTimeInput";
      this.tbStartTimeInput.TextChanged += new EventHandler(StartTimeInput_TextChanged);
      // 
      // lblNewStop
      // 
      this.lblNewStop.AccessibleDescription = null;
      this.lblNewStop.AccessibleName = null;
      resources.ApplyResources(this.lblNewStop, "lblNewStop");
      this.lblNewStop.Font = null;
      this.lblNewStop.Name = "lblNewStop";
      // 
      // lblNewStart
      // 
      this.lblNewStart.AccessibleDescription = null;
      this.lblNewStart.AccessibleName = null;
      resources.ApplyResources(this.lblNewStart, "lblNewStart");
      this.lblNewStart.Font = null;
      this.lblNewStart.Name = "lblNewStart";
      // 
      // lblHelp
      // 
      this.lblHelp.AccessibleDescription = null;
      this.lblHelp.AccessibleName = null;
      resources.ApplyResources(this.lblHelp, "lblHelp");
      this.lblHelp.Font = null;
      this.lblHelp.Name = "lblHelp";
      // 
      // btnCancel
      // 
      this.btnCancel.AccessibleDescription = null;
      this.btnCancel.AccessibleName = null;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.BackgroundImage = null;
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Font = null;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnApply
      // 
      this.btnApply.AccessibleDescription = null;
      this.btnApply.AccessibleName = null;
      resources.ApplyResources(this.btnApply, "btnApply");
      this.btnApply.BackgroundImage = null;
      this.btnApply.Font = null;
      this.btnApply.Name = "btnApply";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new EventHandler(this.btnApply_Click);
      // 
      // btnOk
      // 
      this.btnOk.AccessibleDescription = null;
      this.btnOk.AccessibleName = null;
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.BackgroundImage = null;
      this.btnOk.DialogResult = DialogResult.OK;

      this.btnOk.Font = null;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new EventHandler(this.btnOk_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.AccessibleDescription = null;
      this.groupBox1.AccessibleName = null;
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.BackgroundImage = null;
      this.groupBox1.Controls.Add(this.tbTimeOffsetInput);
      this.groupBox1.Controls.Add(this.comboTimeBase);
      this.groupBox1.Controls.Add(this.lblTimeOffset);
      this.groupBox1.Font = null;
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // tbTimeOffsetInput
      // 
      this.tbTimeOffsetInput.AccessibleDescription = null;
      this.tbTimeOffsetInput.AccessibleName = null;
      resources.ApplyResources(this.tbTimeOffsetInput, "tbTimeOffsetInput");
      this.tbTimeOffsetInput.Font = null;
      this.tbTimeOffsetInput.Maximum = new decimal(new int[] {
            832893696,
            73474,
            0,
            0});
      this.tbTimeOffsetInput.Minimum = new decimal(new int[] {
            832893696,
            73474,
            0,
            -2147483648});
      this.tbTimeOffsetInput.Name = "tbTimeOffsetInput";
      this.tbTimeOffsetInput.ValueChanged += new EventHandler(TimeOffsetInput_ValueChanged);
      this.tbTimeOffsetInput.Validated += new EventHandler(TimeOffsetInput_Validated);
      this.tbTimeOffsetInput.KeyPress += new KeyPressEventHandler(TimeOffsetInput_KeyPress);
      // 
      // comboTimeBase
      // 
      this.comboTimeBase.AccessibleDescription = null;
      this.comboTimeBase.AccessibleName = null;
      resources.ApplyResources(this.comboTimeBase, "comboTimeBase");
      this.comboTimeBase.BackgroundImage = null;
      this.comboTimeBase.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboTimeBase.Font = null;
      this.comboTimeBase.FormattingEnabled = true;
      this.comboTimeBase.Name = "comboTimeBase";
      this.comboTimeBase.SelectedIndexChanged += new EventHandler(this.comboTimeBase_SelectedIndexChanged);
      // 
      // lblTimeOffset
      // 
      this.lblTimeOffset.AccessibleDescription = null;
      this.lblTimeOffset.AccessibleName = null;
      resources.ApplyResources(this.lblTimeOffset, "lblTimeOffset");
      this.lblTimeOffset.Font = null;
      this.lblTimeOffset.Name = "lblTimeOffset";
      // 
      // TimeShift
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      this.AutoScaleMode = AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      this.BackgroundImage = null;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnApply);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBoxNew);
      this.Controls.Add(this.groupBoxDownloaded);
      this.Controls.Add(this.lblHelp);
      this.Controls.Add(this.lblRecordName);
      this.Font = null;
      this.Icon = Properties.VendorImages.ApplicationIcon;
      this.Name = "TimeShift";
      this.groupBoxDownloaded.ResumeLayout(false);
      this.groupBoxDownloaded.PerformLayout();
      this.groupBoxNew.ResumeLayout(false);
      this.groupBoxNew.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((ISupportInitialize)(this.tbTimeOffsetInput)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// The declared order sets the order of the combo items, since the names are added in enum
    /// value order.
    /// </summary>
    enum TimeBase { Milliseconds, Seconds, Minutes, Hours, Days, Weeks, Months, Years };

    Label lblRecordName;
    Label lblHelp;
    GroupBox groupBoxDownloaded;
    Label lblDownStop;
    Label lblDownStart;
    GroupBox groupBoxNew;
    Label lblNewStop;
    Label lblNewStart;
    Button btnCancel;
    Button btnApply;
    Button btnOk;
    GroupBox groupBox1;
    Label lblTimeOffset;
    ComboBox comboTimeBase;
    MaskedTextBox tbStopTimeInput;
    MaskedTextBox tbStartTimeInput;
    NumericUpDown tbTimeOffsetInput;
    Label lblPreviousStopTime;
    Label lblPreviousStartTime;
  }
}

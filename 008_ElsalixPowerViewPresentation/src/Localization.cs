/*
 * Supplies the presentation layer's culture-dependent text and images: resource strings, composite
 * format templates, date-time patterns, file-dialog filters, error descriptions and icon lookups.
 * On first use the static constructor calls Load, which sets the version text, fills the icon
 * tables from the resource manager and rebuilds the cached templates. Setting CurrentCulture to a
 * different culture runs Load again. LoadTemplates turns each resource template's named tokens
 * into numbered composite-format indices, so the Get… methods only need to pass arguments in that
 * index order to Format, which formats with CurrentCulture. Most lookups build a resource key from
 * a prefix plus an enum's EnumHelper text and get an empty string when the key is absent.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation.Properties;
using System.Linq;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Every member is static. The fields below are written by Load and its helpers and read by the
    /// getters and Get… methods, so they always hold values for whichever culture Load last ran
    /// with.
    /// </summary>
    public static class Localization
    {
        #region Position of these constructors is very important!
        /// <summary>
        /// Static field initializers run in textual order before the static constructor body. That
        /// is why rm and _currentCulture already hold values when the constructor calls Load, which
        /// reads both through LoadIcons and CurrentCulture.
        /// </summary>
        static ResourceManager rm =
                    Resources.ResourceManager;

        /// <summary>
        /// Starts as the culture of whichever thread first touches the class. The CurrentCulture
        /// setter replaces it and triggers a full reload.
        /// </summary>
        static CultureInfo _currentCulture = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Star-wiring voltage range labels, highest range first, built at the end of
        /// LoadTemplates. GetVoltageRangeFromNominal reads indexes 0 to 2 directly, so the array
        /// must keep exactly that order and at least three entries.
        /// </summary>
        static string[] _4wRanges;
        /// <summary>
        /// Delta-wiring range labels, in the same highest-first order as _4wRanges; GetRanges
        /// returns this array for both ThreeWire and Aron wiring.
        /// </summary>
        static string[] _3wRanges;
        #endregion
        #region treeview strings

        /// <summary>
        /// Tree-view forms of the qualifiers and signs, made by putting a marker character before
        /// every character of the plain resource text. GetQualifier and GetQuantitySign return
        /// these only when the TreeViewNodeText flag is set in the requested formatting.
        /// </summary>
        static string treeViewQualifierCapacitive;
        static string treeViewQualifierInductive;
        static string treeViewSignPositive;
        static string treeViewSignNegative;

        #endregion

        #region display format
        /// <summary>
        /// Composite format strings produced by LoadTemplates. Their argument indices are fixed by
        /// the Replace calls there, so every caller must pass arguments in that same order.
        /// </summary>
        static string templateSymbolAndPhase;
        static string templateSymbolTotals;
        static string templateSymbolAndPhaseNeutral;
        static string templateSymbolPhaseHarmonic;
        static string templateSymbolPhaseInterHarmonic;
        static string templateSymbolPhaseHarmonicList;
        static string templateSignalingSymbolPhase;
        static string templateSymbolPhaseInterHarmonicList;
        /// <summary>
        /// Harmonic-number template with HARMNO as index 0. It is used both by GetHarmonicNumber
        /// and directly by the harmonic chart tooltip.
        /// </summary>
        static string templateHarmonicNumber;

        /// <summary>
        /// Tree-entry name format. Its LONG_DATETIME token has already been replaced by literal
        /// pattern text, and RECNAME, RECNUM and TIME_START have become indices 0, 1 and 2.
        /// </summary>
        static string defaultRecordNameFormat;

        /// <summary>
        /// Record name formats with SUBTYPE at 0, MAINTYPE at 1 and COMPLEXITY at 2.
        /// GetRecordDescription uses the plain one for waveform snapshots and the IP one for IP and
        /// all other main types.
        /// </summary>
        static string templateRecordDefaultNameFormat;
        static string templateRecordDefaultIpNameFormat;

        /// <summary>
        /// Symbol/unit/interval template with SYMBOL_PHASE at 0, UNIT at 1 and INTTYPE at 2.
        /// Callers pass an empty string at index 2 when no interval suffix should appear.
        /// </summary>
        static string templateSymbolUnitInterval;
        /// <summary>
        /// Record detail templates, assigned on every LoadTemplates run. The details format begins
        /// with a comma and a space, so its output can be appended straight after a record
        /// description.
        /// </summary>
        static string templateRecordDetailsFormat = null;
        static string templateRecordDetailsFirstRow = null;
        static string templateRecordDetailsSecondRow = null;
        /// <summary>
        /// Version strings set by SetApplicationFullVersion on every Load. The full text ends with
        /// the culture name, so it changes along with the culture.
        /// </summary>
        static string fullVersionInfo = null;
        static string buildNo = null;
        static string shortVersion = null;
        #endregion

        #region templates:General
        /// <summary>
        /// File-error template. The application short name is baked in and FILENAME and VERSION sit
        /// at indices 0 and 1.
        /// </summary>
        static string invalidPQDataFileTemplate = null;
        /// <summary>
        /// Built lazily by NumberOfRecordsInSite on its first call and then cached. Load never
        /// resets it to null, so it keeps the text from the culture active at that first call.
        /// </summary>
        static string numberOfRecordsInSite = null;
        /// <summary>
        /// Patterns derived from CurrentCulture.DateTimeFormat in LoadTemplates. The millisecond
        /// variants are forced to 24-hour form and lose any lowercase t designator characters.
        /// </summary>
        static string datePattern;
        static string longTimePatternWithoutMs;
        static string longTimePatternWithMs;
        static string longTimeWithoutMs;
        static string longDateTimeWithoutMs;
        static string longDateTimeWithMs;
        static string longDateTimeWithMsTwoRows;
        static string longDateTimeWithoutMsTwoRows;

        #endregion

        #region templates: Instantiations
        /// <summary>
        /// Time-axis and event-group templates. LONG_DATETIME is replaced with the literal
        /// date-time-with-milliseconds pattern before the remaining tokens become indices.
        /// </summary>
        static string ipTimeDataTemplate = null;
        static string waveformTimeDataTemplate = null;
        static string templateEventGroupDescription = null;

        /// <summary>
        /// Trend axis caption followed by the millisecond unit in square brackets, computed once
        /// per Load.
        /// </summary>
        static string waveformTimeAxisName;
        #endregion

        #region icon lists
        /// <summary>
        /// Node-type icons, one entry per DataNodeType value. An entry is null when no resource
        /// with the built name exists, which is why the getters fall back to a default bitmap.
        /// </summary>
        static Dictionary<DataNodeType, Bitmap> smallIconsByNodeType;
        /// <summary>
        /// Keyed only by quantity types that have had their qualifier and sign stripped. Callers
        /// must strip the key the same way before indexing, or they get a KeyNotFoundException.
        /// </summary>
        static Dictionary<QuantityType, Bitmap> smallIconsIpByQuantity;
        static Dictionary<QuantityType, Bitmap> smallIconsWfByQuantity;
        /// <summary>
        /// Four-entry arrays indexed by phase number 0 to 3. Any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        static Bitmap[] smallIconsByPhaseNo;
        static Bitmap[] smallHarmIconsByPhaseNo;
        static Bitmap smallTotalsIcon;

        /// <summary>
        /// Large node-type icons, loaded the same way as the small ones but with the Large suffix
        /// on the resource name.
        /// </summary>
        static Dictionary<DataNodeType, Bitmap> largeIcons;
        #endregion

        #region templates:Group names
        /// <summary>
        /// Group name templates with QUANTITY at index 0, rebuilt on every Load.
        /// </summary>
        static string templateGroupByQuantityWaveform;
        static string templateGroupByQuantityLogging;

        #endregion

        #region markers
        /// <summary>
        /// Chart marker templates that embed the literal date-time pattern. The transient variant
        /// shows six fractional-second digits instead of three.
        /// </summary>
        private static string templateInrushStartMarkerText;
        private static string templateTriggerMarkerText;
        private static string templateTransientMarkerText;
        /// <summary>
        /// EN 50160 tooltip templates with ten indices, 0 to 9. Index 8 is the quantity description
        /// in the plain template and the event description in the events template.
        /// </summary>
        private static string templateVoltageQualityDescription;
        private static string templateVoltageQualityEventsDescription;
        /// <summary>
        /// Save-prompt template with FILE_NAME at index 0.
        /// </summary>
        private static string shouldFileBeSavedTemplate;
        /// <summary>
        /// Clamp templates. The general one takes five arguments, while the 5 A secondary one takes
        /// three because its amp unit text is already inserted.
        /// </summary>
        private static string templateClampDescription;
        private static string templateClampSecondary5ADescription;
        #endregion


        #region chart tooltip templates
        /// <summary>
        /// Tooltip templates shared by the GetChartTooltip overloads and GetInrushTooltip. Their
        /// index order is set in LoadTemplates.
        /// </summary>
        static string chartToolTipIntervalTypeTemplate = null;
        static string chartToolTipTimeWaveformTemplate = null;
        static string chartToolTipTimeTemplate = null;
        static string chartToolTipQuantityTemplate = null;
        static string chartToolTipWfQuantityTemplate = null;
        #endregion


        /// <summary>
        /// Copied from resources without any token replacement. GetUndoText and GetRedoText pass
        /// the command text as argument 0.
        /// </summary>
        static string undoTemplate;
        static string redoTemplate;

        /// <summary>
        /// Report caption prefixes, trimmed and then given exactly one trailing space so a caption
        /// can be appended directly.
        /// </summary>
        static string templateReportFigureCaption;
        static string templateReportTableCaption;
        static string templateEventDescription;
        static string templateSnapshotDuration;
        static string templateLoggingDuration;
        /// <summary>
        /// Percent-of-nominal template with PERCENTAGE at 0 and QUANTITY_TYPE at 1, used by the
        /// two-argument GetTriggerLevel.
        /// </summary>
        static string percentOfNominal;
        static string templateUpdaterDownloadStatus;
        /// <summary>
        /// Error lead-in text, trimmed and then given one trailing space so that detail text can
        /// follow it.
        /// </summary>
        private static string errorFollowing;


        /// <summary>
        /// Runs once, on the first access to any member, and performs the initial Load. If it
        /// throws, the runtime reports a TypeInitializationException on every later use of the
        /// class.
        /// </summary>
        static Localization()
        {
            Log.WriteLine(typeof(Localization), "First init");
            Load();
        }
        public static CultureInfo CurrentCulture
        {
            // Resources.Culture is assigned before Load runs, because LoadTemplates reads
            // Resources properties that resolve through that culture. CultureInfo defines no ==
            // operator, so both checks compare references: a distinct CultureInfo object with the
            // same name still triggers a reload.
            set
            {
                if (Resources.Culture != value)
                {
                    Resources.Culture = value;
                }
                if (_currentCulture != value)
                {
                    Log.WriteLine(typeof(Localization), "Current culture changed to ", value.Name);
                    _currentCulture = value;
                    Load();
                }
            }
            get { return _currentCulture; }
        }

        /// <summary>
        /// Runs at startup and again after each culture change. The version text comes first
        /// because it reads CurrentLocale. Templates come last because they call GetString and
        /// GetUnit, which depend on CurrentCulture.
        /// </summary>
        private static void Load()
        {
            Log.WriteLine(typeof(Localization), "Loading");
            // The last dot-separated part of the product version string becomes BuildNo inside
            // SetApplicationFullVersion.
            SetApplicationFullVersion(Application.ProductVersion);


            LoadIcons();
            LoadTemplates();
            Log.WriteLine(typeof(Localization), "Loading", " done");
        }

        public static string CurrentLocale
        {
            get { return CurrentCulture.Name; }
        }

        /// <summary>
        /// Reuses one StringBuilder for every template, so each block must reset Length to 0 before
        /// appending. Tokens are replaced one by one, and a token that is a substring of another
        /// must be replaced after the longer one.
        /// </summary>
        private static void LoadTemplates()
        {
            StringBuilder tmp = new StringBuilder();


            DateTimeFormatInfo di = CurrentCulture.DateTimeFormat;
            // Holds the short date, and later a space, for the combined
            // date-time-with-milliseconds pattern built further down.
            datePattern = di.ShortDatePattern;
            tmp.Length = 0;
            tmp.Append(datePattern);
            tmp.Append(" ");

            longTimePatternWithoutMs = di.LongTimePattern;


            // Worked example for en-US: "h:mm:ss tt" has no "fff", so it becomes "h:mm:ss.fff tt".
            // Removing t and trimming gives "h:mm:ss.fff", and mapping h to H gives "H:mm:ss.fff".
            // A culture whose decimal separator is a comma gets ",fff" instead.
            longTimePatternWithMs = longTimePatternWithoutMs;
            // A pattern that already shows milliseconds is kept as it is, so the fractional part
            // is never doubled.
            if (!longTimePatternWithMs.Contains("fff"))
            {
                longTimePatternWithMs =
                    longTimePatternWithMs.Replace("ss", "ss" + NumberDecimalSeparator + "fff");
            }
            // Removes every lowercase t character, not only a trailing designator, and then trims
            // the space that was left behind.
            longTimePatternWithMs = longTimePatternWithMs.Replace("t", string.Empty).Trim();
            // Maps every 12-hour h to the 24-hour H. Because the designator has just been removed,
            // 24-hour form is needed to keep times unambiguous.
            longTimePatternWithMs = longTimePatternWithMs.Replace("h", "H");

            longTimeWithoutMs = di.LongTimePattern;

            // With the en-US example this completes "M/d/yyyy H:mm:ss.fff", which is stored as
            // longDateTimeWithMs.
            tmp.Append(longTimePatternWithMs);

            longDateTimeWithMs = tmp.ToString();


            // Two-row variant: the same date and millisecond time, separated by a newline instead
            // of a space. GetInrushTime uses it.
            tmp.Length = 0;
            tmp.Append(datePattern);

            tmp.Append("\n");
            tmp.Append(longTimePatternWithMs);
            longDateTimeWithMsTwoRows = tmp.ToString();


            // Two-row variant without milliseconds. It keeps the culture's original long time
            // pattern, 12-hour form included.
            tmp.Length = 0;
            tmp.Append(datePattern);

            tmp.Append("\n");
            tmp.Append(di.LongTimePattern);
            longDateTimeWithoutMsTwoRows = tmp.ToString();


            // Single-line pattern without milliseconds. It goes through the same t removal and
            // 24-hour mapping as the millisecond pattern, so en-US yields "M/d/yyyy H:mm:ss".
            tmp.Length = 0;
            tmp.Append(di.ShortDatePattern);
            tmp.Append(" ");
            string dummy = di.LongTimePattern;
            dummy = dummy.Replace("t", string.Empty).Trim();
            dummy = dummy.Replace("h", "H");

            tmp.Append(dummy);

            longDateTimeWithoutMs = tmp.ToString();

            DateTimeFormatInfo dtf = CurrentCulture.DateTimeFormat;
            tmp.Length = 0;
            // Tree-entry format. LONG_DATETIME receives literal pattern text here rather than an
            // index, so the culture's pattern is fixed into the template until the next Load.
            tmp.Append(Resources.TemplateRecordDefaultTreeEntryFormat);
            // Shortens a four-digit year to two digits, so en-US gives "M/d/yy h:mm:ss tt". The
            // time part is not converted to 24-hour form here.
            tmp.Replace("LONG_DATETIME", dtf.ShortDatePattern.Replace("yyyy", "yy") + " " +
                                         dtf.LongTimePattern);
            tmp.Replace("RECNAME", "0");
            tmp.Replace("RECNUM", "1");
            tmp.Replace("TIME_START", "2");
            defaultRecordNameFormat = tmp.ToString();

            tmp.Length = 0;
            // Both record name templates use the same index order, so GetRecordDescription can
            // pass sub type, main type and complexity in one fixed sequence.
            tmp.Append(Resources.TemplateRecordDefaultNameFormat);
            tmp.Replace("SUBTYPE", "0");
            tmp.Replace("MAINTYPE", "1");
            tmp.Replace("COMPLEXITY", "2");

            templateRecordDefaultNameFormat = tmp.ToString();


            tmp.Length = 0;
            tmp.Append(Resources.TemplateRecordDefaultIpNameFormat);
            tmp.Replace("SUBTYPE", "0");
            tmp.Replace("MAINTYPE", "1");
            tmp.Replace("COMPLEXITY", "2");

            templateRecordDefaultIpNameFormat = tmp.ToString();

            tmp.Length = 0;
            // Totals, harmonics and phases all flow through this template once GetSymbolPhase has
            // produced the SYMBOL_PHASE text.
            tmp.Append(Resources.TemplateSymbolAndUnit);
            tmp.Replace("SYMBOL_PHASE", "0");
            tmp.Replace("UNIT", "1");
            tmp.Replace("INTTYPE", "2");

            templateSymbolUnitInterval = tmp.ToString();

            tmp.Length = 0;
            // Four indices: symbol, phase, qualifier and sign. GetSymbolPhaseNonHarmonic passes an
            // empty phase for totals of categories that do not use the totals template.
            tmp.Append(Resources.TemplateSymbolAndPhase);
            tmp.Replace("SYMBOL", "0");
            tmp.Replace("PHASE", "1");
            tmp.Replace("QUALIFIER", "2");
            tmp.Replace("SIGN", "3");

            templateSymbolAndPhase = tmp.ToString();


            tmp.Length = 0;
            // Totals template with three indices (symbol, qualifier, sign) and no phase slot. It
            // is used for power, power factor and unsymmetry totals.
            tmp.Append(Resources.TemplateSymbolTotals);
            tmp.Replace("SYMBOL", "0");
            tmp.Replace("QUALIFIER", "1");
            tmp.Replace("SIGN", "2");

            templateSymbolTotals = tmp.ToString();

            tmp.Length = 0;
            // Same indices as the plain phase template. It is used when the phase number is 0.
            tmp.Append(Resources.templateSymbolAndPhaseNeutral);
            tmp.Replace("SYMBOL", "0");
            tmp.Replace("PHASE", "1");
            tmp.Replace("QUALIFIER", "2");
            tmp.Replace("SIGN", "3");

            templateSymbolAndPhaseNeutral = tmp.ToString();


            tmp.Length = 0;
            // Harmonic and interharmonic templates wrap an already formatted symbol-phase text at
            // index 0 and the harmonic number at 1.
            tmp.Append(Resources.TemplateSymbolHarmonic);
            tmp.Replace("SYMBOL_PHASE", "0");
            tmp.Replace("HARMNO", "1");

            templateSymbolPhaseHarmonic = tmp.ToString();


            tmp.Length = 0;
            tmp.Append(Resources.TemplateSymbolInterHarmonic);
            tmp.Replace("SYMBOL_PHASE", "0");
            tmp.Replace("HARMNO", "1");

            templateSymbolPhaseInterHarmonic = tmp.ToString();

            tmp.Length = 0;
            // List templates take only the symbol-phase text. They are used when a quantity is a
            // harmonics list snapshot rather than a single order.
            tmp.Append(Resources.TemplateSymbolHarmonicList);
            tmp.Replace("SYMBOL_PHASE", "0");

            templateSymbolPhaseHarmonicList = tmp.ToString();

            tmp.Length = 0;
            tmp.Append(Resources.TemplateSymbolInterHarmonicList);
            tmp.Replace("SYMBOL_PHASE", "0");

            templateSymbolPhaseInterHarmonicList = tmp.ToString();


            tmp.Length = 0;
            tmp.Append(Resources.TemplateHarmonicNumber);
            tmp.Replace("HARMNO", "0");

            templateHarmonicNumber = tmp.ToString();

            // Built as ", start, duration." so it can be appended after the record description.
            // LONG_DATETIME must be replaced before DATETIME; otherwise its tail would be
            // rewritten and leave "LONG_" plus pattern text.
            tmp.Length = 0;
            tmp.Append(", ");
            tmp.Append(Resources.TemplateRecordStartDetails);
            tmp.Append(", ");
            tmp.Append(Resources.TemplateRecordDuration);
            tmp.Append(".");
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("DATETIME", longDateTimeWithoutMs);
            // TIME_START is replaced only after the date tokens, so pattern text already inserted
            // never contains these uppercase token names.
            tmp.Replace("TIME_START", "0");
            tmp.Replace("DURATION", "1");

            templateRecordDetailsFormat = tmp.ToString();

            tmp.Length = 0;
            // First-row details with channel count at 0 and sample or interval count at 1,
            // preceded by a comma so the result can follow the description.
            tmp.Append(", ");
            tmp.Append(Resources.TemplateRecordChannelDetails);
            tmp.Replace("CHAN_NO", "0");
            tmp.Replace("SAMP_NO", "1");

            templateRecordDetailsFirstRow = tmp.ToString();

            tmp.Length = 0;
            // Second-row details take start at 0 and stop at 1, both formatted with the embedded
            // millisecond date-time pattern.
            tmp.Append(Resources.TemplateRecordStartStopDetails);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("TIME_START", "0");
            tmp.Replace("TIME_STOP", "1");

            templateRecordDetailsSecondRow = tmp.ToString();

            tmp.Length = 0;
            // Signaling template: symbol at 0, phase at 1 and the frequency text at 2.
            tmp.Append(Resources.TemplateSignalingSymbolPhase);
            tmp.Replace("SYMBOL", "0");
            tmp.Replace("PHASE", "1");
            tmp.Replace("FREQ", "2");

            templateSignalingSymbolPhase = tmp.ToString();


            tmp.Length = 0;
            tmp.Append(Resources.TemplatePercentOfNominal);
            tmp.Replace("PERCENTAGE", "0");
            tmp.Replace("QUANTITY_TYPE", "1");
            percentOfNominal = tmp.ToString();
            tmp.Length = 0;
            tmp.Append(Resources.TemplateChartToolTipTime);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            // TIMEUNIT must be replaced before TIME. Otherwise TIME inside TIMEUNIT would become
            // "0UNIT" and the unit index could never be formed.
            tmp.Replace("TIMEUNIT", "1");
            tmp.Replace("TIME", "0");
            tmp.Replace("INTNUMBER", "2");
            chartToolTipTimeTemplate = tmp.ToString();

            tmp.Length = 0;
            // Waveform time tooltip with the time at 0, offset at 1, unit at 2 and sign at 3.
            // Callers pass "+" or an empty string for index 3.
            tmp.Append(Resources.TemplateChartToolTipTimeWaveform);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("TIME", "0");
            tmp.Replace("OFFSET", "1");
            tmp.Replace("UNIT", "2");
            tmp.Replace("SIGN", "3");

            chartToolTipTimeWaveformTemplate = tmp.ToString();

            tmp.Length = 0;
            // Quantity tooltip line: site 0, record 1, symbol 2, phase description 3, quantity
            // type 4. Three GetChartTooltip-style methods pass exactly this order.
            tmp.Append(Resources.TemplateChartToolTipQuantity);
            tmp.Replace("SITE", "0");
            tmp.Replace("RECORD", "1");
            tmp.Replace("SYMBOL", "2");
            tmp.Replace("PHASE_DESCRIPTION", "3");
            tmp.Replace("QUANTITY", "4");
            chartToolTipQuantityTemplate = tmp.ToString();


            tmp.Length = 0;
            // Single waveform value line: symbol 0, value 1, unit 2.
            tmp.Append(Resources.TemplateChartWfToolTipQuantity);
            tmp.Replace("SYMBOL", "0");
            tmp.Replace("VALUE", "1");
            tmp.Replace("UNIT", "2");
            chartToolTipWfQuantityTemplate = tmp.ToString();

            tmp.Length = 0;
            // Interval line: long interval type name 0, value 1, unit 2. Callers produce one such
            // line per interval type.
            tmp.Append(Resources.TemplateChartToolTipPointIntervalType);
            tmp.Replace("INTTYPE_LONG", "0");
            tmp.Replace("VALUE", "1");
            tmp.Replace("UNIT", "2");
            chartToolTipIntervalTypeTemplate = tmp.ToString();


            tmp.Length = 0;
            // IP time axis text: time 0, interval 1, millisecond offset 2. GetIpTimeDataTemplate
            // hands it out without filling it.
            tmp.Append(Resources.TemplateIpTimeAxis);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("TIME", "0");
            tmp.Replace("INTERVAL", "1");
            tmp.Replace("OFFSET_MS", "2");
            ipTimeDataTemplate = tmp.ToString();

            tmp.Length = 0;
            // Event description with six indices. GetEventDescription passes phase, type, start,
            // stop, duration and value-with-unit in this order.
            tmp.Append(Resources.TemplateEventDescription);
            tmp.Replace("PHASE", "0");
            tmp.Replace("EVENT_TYPE", "1");
            tmp.Replace("START_TIME", "2");
            tmp.Replace("STOP_TIME", "3");
            tmp.Replace("DURATION", "4");
            tmp.Replace("VALUE_WITH_UNIT", "5");
            templateEventDescription = tmp.ToString();

            tmp.Length = 0;
            // Event group line: start at 0 and the type list at 1. GetEventGroupDescription puts
            // "- " before the type list itself.
            tmp.Append(Resources.TemplateEventGroupDescription);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("START_TIME", "0");
            tmp.Replace("EVENT_TYPES", "1");
            templateEventGroupDescription = tmp.ToString();


            tmp.Length = 0;

            // The resource's own {0} is filled with the application short name first, so FILENAME
            // and VERSION can then reuse indices 0 and 1 without clashing.
            tmp.Append(Resources.ErrorInvalidPQDataFileText.Replace("{0}", VendorInfo.AppNameShort));
            tmp.Replace("FILENAME", "0");
            tmp.Replace("VERSION", "1");

            invalidPQDataFileTemplate = tmp.ToString();

            tmp.Length = 0;
            tmp.Append(Resources.TemplateGroupByQuantityWaveform);
            tmp.Replace("QUANTITY", "0");


            templateGroupByQuantityWaveform = tmp.ToString();

            tmp.Length = 0;
            tmp.Append(Resources.TemplateGroupByQuantityLogging);
            tmp.Replace("QUANTITY", "0");

            templateGroupByQuantityLogging = tmp.ToString();

            tmp.Length = 0;
            // Waveform time axis template with the same token layout as the IP one.
            tmp.Append(Resources.TemplateWaveformTimeAxis);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("TIME", "0");
            tmp.Replace("INTERVAL", "1");
            tmp.Replace("OFFSET_MS", "2");

            waveformTimeDataTemplate = tmp.ToString();


            tmp.Length = 0;
            // Inrush marker with the time at index 0, shown through the embedded millisecond
            // pattern.
            tmp.Append(Resources.TemplateInrushStartMarkerText);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("TIME", "0");


            templateInrushStartMarkerText = tmp.ToString();

            tmp.Length = 0;
            tmp.Append(Resources.TemplateTriggerMarkerText);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs);
            tmp.Replace("TIME", "0");


            templateTriggerMarkerText = tmp.ToString();

            tmp.Length = 0;
            // Reuses the trigger marker resource but widens "fff" to "ffffff". For example,
            // "H:mm:ss.fff" becomes "H:mm:ss.ffffff", so transient markers show microseconds.
            tmp.Append(Resources.TemplateTriggerMarkerText);
            tmp.Replace("LONG_DATETIME", longDateTimeWithMs.Replace("fff", "ffffff"));
            tmp.Replace("TIME", "0");


            templateTransientMarkerText = tmp.ToString();


            tmp.Length = 0;
            tmp.Append(Resources.MessageFileShouldBeSaved);
            tmp.Replace("FILE_NAME", "0");


            shouldFileBeSavedTemplate = tmp.ToString();

            tmp.Length = 0;
            // Ten indices whose order must match the argument list in GetEn50160Tooltip:
            // considered percent, min, max, unit, reference, relative, limits, quantity and
            // verdict.
            tmp.Append(Resources.TemplateVoltageQualityDescription);
            tmp.Replace("CONSIDERED_PERCENT", "0");
            tmp.Replace("MIN_ABS_VALUE", "1");
            tmp.Replace("MAX_ABS_VALUE", "2");
            tmp.Replace("UNIT", "3");
            tmp.Replace("REFERENCE_VALUE", "4");
            tmp.Replace("RESULTING_PERCENT", "5");
            tmp.Replace("EN50160_MIN_VALUE", "6");
            tmp.Replace("EN50160_MAX_VALUE", "7");
            tmp.Replace("QUANTITY_DESCRIPTION", "8");
            tmp.Replace("EN50160_FAILED_OR_PASSED", "9");


            templateVoltageQualityDescription = tmp.ToString();


            tmp.Length = 0;
            // Same layout as the plain template except that index 8 carries the event type
            // description.
            tmp.Append(Resources.TemplateVoltageQualityEventsDescription);
            tmp.Replace("CONSIDERED_PERCENT", "0");
            tmp.Replace("MIN_ABS_VALUE", "1");
            tmp.Replace("MAX_ABS_VALUE", "2");
            tmp.Replace("UNIT", "3");
            tmp.Replace("REFERENCE_VALUE", "4");
            tmp.Replace("RESULTING_PERCENT", "5");
            tmp.Replace("EN50160_MIN_VALUE", "6");
            tmp.Replace("EN50160_MAX_VALUE", "7");
            tmp.Replace("EVENT_DESCRIPTION", "8");
            tmp.Replace("EN50160_FAILED_OR_PASSED", "9");


            templateVoltageQualityEventsDescription = tmp.ToString();


            tmp.Length = 0;
            // General clamp description: clamp type 0, wire count or multiplier 1, range 2, amp
            // unit 3, sensitivity percent 4.
            tmp.Append(Resources.TemplateClampDescription);
            tmp.Replace("CLAMPTYPE", "0");
            tmp.Replace("NUMBER_OF_WIRES", "1");
            tmp.Replace("RANGE", "2");
            tmp.Replace("AMPS", "3");
            tmp.Replace("PERCENT", "4");


            templateClampDescription = tmp.ToString();

            tmp.Length = 0;
            // "{AMPS}" is replaced with the amp unit text itself, leaving three indices: clamp
            // type, primary and percent.
            tmp.Append(Resources.TemplateClampSecondary5ADescription);
            tmp.Replace("CLAMPTYPE", "0");
            tmp.Replace("PRIMARY", "1");
            tmp.Replace("{AMPS}", GetUnit(Unit.Amps));
            tmp.Replace("PERCENT", "2");


            templateClampSecondary5ADescription = tmp.ToString();

            tmp.Length = 0;
            // Logging duration: total duration 0, interval count 1, single interval length 2.
            tmp.Append(Resources.TemplateLoggingDuration);
            tmp.Replace("DURATION", "0");
            tmp.Replace("NUMBER_OF_INTERVALS", "1");
            tmp.Replace("INTERVAL_LENGTH", "2");


            templateLoggingDuration = tmp.ToString();

            tmp.Length = 0;
            // Snapshot duration: length text 0, sample count 1.
            tmp.Append(Resources.TemplateSnapshotDuration);
            tmp.Replace("DURATION", "0");
            tmp.Replace("NUMBER_OF_SAMPLES", "1");

            templateSnapshotDuration = tmp.ToString();

            tmp.Length = 0;
            tmp.Append(Resources.TemplateReportFigureCaption);
            tmp.Replace("FIGURE_NO", "0");

            // Trimming and then adding one space guarantees a single separator before the caption
            // that is appended later.
            templateReportFigureCaption = tmp.ToString().Trim() + " ";


            tmp.Length = 0;
            tmp.Append(Resources.TemplateReportTableCaption);
            tmp.Replace("TABLE_NO", "0");

            templateReportTableCaption = tmp.ToString().Trim() + " ";

            tmp.Length = 0;
            // Updater status: downloaded 0, total 1, units 2, speed 3.
            tmp.Append(Resources.UpdaterDownloadingStatus);
            tmp.Replace("DOWNLOADED", "0");
            tmp.Replace("TOTAL", "1");
            tmp.Replace("UNITS", "2");
            tmp.Replace("SPEED", "3");

            templateUpdaterDownloadStatus = tmp.ToString();

            undoTemplate = Resources.UndoMenuTemplate;
            redoTemplate = Resources.RedoMenuTemplate;

            // Tree-view versions are built from the same resources as the plain ones, so both stay
            // in step across culture changes.
            treeViewQualifierCapacitive = GetTreeViewSubscriptString(Resources.QualifierCapacitive);
            treeViewQualifierInductive = GetTreeViewSubscriptString(Resources.QualifierInductive);
            treeViewSignNegative = GetTreeViewSuperscriptString(Resources.QSignNegative);
            treeViewSignPositive = GetTreeViewSuperscriptString(Resources.QSignPositive);//Superscript positive (top-right) plus

            // Reads resources through GetString, which uses CurrentCulture explicitly instead of
            // Resources.Culture.
            waveformTimeAxisName = GetString("XAxisTrend") + "[" + GetUnit(Unit.Seconds, UnitPrefix.Milli) + "]";

            errorFollowing = GetString("RemConfError").Trim() + " ";

            // Built last because GetRangeDescriptions depends on GetString and GetUnit for the
            // current culture.
            _3wRanges = GetRangeDescriptions(PhaseWiring.ThreeWire);
            _4wRanges = GetRangeDescriptions(PhaseWiring.FourWire);
        }

        /// <summary>
        /// ThreeWire and Aron share the delta (line-to-line) ranges. Every other wiring gets the star
        /// (line-to-neutral) ranges.
        /// </summary>
        public static string[] GetRanges(PhaseWiring wiring)
        {
            // Returns the cached array itself, so a caller that writes into it changes what every
            // later caller receives.
            switch (wiring)
            {
                case PhaseWiring.ThreeWire:
                case PhaseWiring.Aron:
                    return _3wRanges;
                default:
                    return _4wRanges;
            }
        }

        /// <summary>
        /// The cast truncates, so 300.9 maps to 300 and then to the second star range. Any unlisted
        /// nominal, such as 230, falls to the highest star range.
        /// </summary>
        public static string GetVoltageRangeFromNominal(double nominal)
        {
            switch ((int)nominal)
            {
                case 1000: return _4wRanges[0];
                case 300: return _4wRanges[1];
                case 150: return _4wRanges[2];
                case 1700: return _3wRanges[0];
                case 520: return _3wRanges[1];
                case 260: return _3wRanges[2];
                default: return _4wRanges[0];
            }
        }

        /// <summary>
        /// Appends the volts unit, a space and the line-to-line or line-to-neutral label to each
        /// numeric range. For example, a star wiring produces "240-1000" + unit + " " + the
        /// line-to-neutral label.
        /// </summary>
        private static string[] GetRangeDescriptions(PhaseWiring wiring)
        {
            var isDelta = wiring == PhaseWiring.ThreeWire || wiring == PhaseWiring.Aron;
            var wiringType = isDelta ? GetString("VoltagePhaseLL") : GetString("VoltagePhaseLN");
            var unit = GetUnit(Unit.Volts);
            var suffix = unit + " " + wiringType;

            var ranges =
                isDelta ? EnumerableHelper.From("415-1730", "190-415", "86-190") : EnumerableHelper.From("240-1000", "110-240", "50-110");

            return EnumerableHelper.From(ranges).Select(r => r + suffix).ToArray();
        }

        /// <summary>
        /// Read by LoadTemplates when inserting the fractional seconds, so a comma culture gets
        /// "ss,fff".
        /// </summary>
        public static string NumberDecimalSeparator
        {
            get { return CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        public static string ListSeparator
        {
            get { return CurrentCulture.TextInfo.ListSeparator; }
        }
        #region Private methods

        private static string GetTreeViewSuperscriptString(string p) { return InterleaveSpecialChar("^", p); }

        private static string GetTreeViewSubscriptString(string p) { return InterleaveSpecialChar("_", p); }

        /// <summary>
        /// Puts the marker before every character. For example, "^" with "abc" gives "^a^b^c". An
        /// empty input gives an empty string.
        /// </summary>
        private static string InterleaveSpecialChar(string specialChar, string stringToInterleave)
        {
            StringBuilder answer = new StringBuilder();

            foreach (char c in stringToInterleave)
            {
                answer.Append(specialChar);
                answer.Append(c);
            }

            return answer.ToString();
        }

        /// <summary>
        /// Resource names are built from enum text. ResourceManager.GetObject returns null for a
        /// missing name, so table entries can be null rather than causing failures.
        /// </summary>
        private static void LoadIcons()
        {
            // Load small node icons
            smallIconsByNodeType = new Dictionary<DataNodeType, Bitmap>();
            foreach (DataNodeType type in Enum.GetValues(typeof(DataNodeType)))
            {
                // One resource lookup per DataNodeType value. The Add would throw if
                // Enum.GetValues yielded the same value twice.
                string resourceName = "Icon" + EnumHelper<DataNodeType>.ToString(type) + "Small";
                smallIconsByNodeType.Add(type, (Bitmap)rm.GetObject(resourceName));
            }
            largeIcons = new Dictionary<DataNodeType, Bitmap>();
            foreach (DataNodeType type in Enum.GetValues(typeof(DataNodeType)))
            {
                string resourceName = "Icon" + EnumHelper<DataNodeType>.ToString(type) + "Large";
                largeIcons.Add(type, (Bitmap)rm.GetObject(resourceName));
            }

            // Load small icons for IP Quantities
            smallIconsIpByQuantity = new Dictionary<QuantityType, Bitmap>();
            foreach (QuantityType q in Enum.GetValues(typeof(QuantityType)))
            {
                // Many quantity types strip down to the same generic type, so the ContainsKey
                // check loads each generic icon once and avoids a duplicate-key exception.
                QuantityType qGeneric = q.GetQuantityTypeWithoutQualifierAndSign();
                if (!smallIconsIpByQuantity.ContainsKey(qGeneric))
                {
                    string resourceName = "IconQuantity" + EnumHelper<QuantityType>.ToString(qGeneric) + "IpSmall";
                    smallIconsIpByQuantity.Add(qGeneric, (Bitmap)rm.GetObject(resourceName));
                }
            }

            // Load small icons for Waveform Quantities
            smallIconsWfByQuantity = new Dictionary<QuantityType, Bitmap>();
            // Waveform icons follow the same stripping and deduplication as the IP icons, with the
            // WfSmall suffix.
            foreach (QuantityType q in Enum.GetValues(typeof(QuantityType)))
            {
                QuantityType qGeneric = q.GetQuantityTypeWithoutQualifierAndSign();
                if (!smallIconsWfByQuantity.ContainsKey(qGeneric))
                {
                    string resourceName = "IconQuantity" + EnumHelper<QuantityType>.ToString(qGeneric) + "WfSmall";
                    smallIconsWfByQuantity.Add(qGeneric, (Bitmap)rm.GetObject(resourceName));
                }
            }

            smallIconsByPhaseNo = new Bitmap[4];
            // Loads IconPhase0Small to IconPhase3Small, so index 0 holds the neutral icon and 1 to
            // 3 hold the phases.
            for (int i = 0; i < 4; i++)
            {
                string resourceName = "IconPhase" + i + "Small";
                smallIconsByPhaseNo[i] = (Bitmap)rm.GetObject(resourceName);
            }

            smallHarmIconsByPhaseNo = new Bitmap[4];
            for (int i = 0; i < 4; i++)
            {
                string resourceName = "IconHarmPhase" + i + "Small";
                smallHarmIconsByPhaseNo[i] = (Bitmap)rm.GetObject(resourceName);
            }

            // Used by GetSmallIconIpByPhase when the phase type is Totals.
            smallTotalsIcon = (Bitmap)rm.GetObject("IconTotalsSmall");
        }
        #endregion

        /// <summary>
        /// Formats numbers and dates with CurrentCulture. Mismatched argument counts raise
        /// FormatException, which only GetAndFormat catches.
        /// </summary>
        public static string Format(string format, params object[] args)
        {
            return string.Format(CurrentCulture, format, args);
        }

        public static string GetInvariantString(string neutralString)
        {
            // Looks the key up in the invariant (neutral) resources regardless of the current
            // culture, returning an empty string when the key is absent.
            string resourceString = rm.GetString(neutralString, CultureInfo.InvariantCulture);

            return resourceString ?? "";
        }

        public static string GetString(string neutralString)
        {
            // ResourceManager.GetString returns null for an unknown key. Mapping that to an empty
            // string lets callers concatenate freely and lets callers such as GetParserErrorInfo
            // detect a miss with IsNullOrEmpty.
            string resourceString = rm.GetString(neutralString, CurrentCulture);

            return resourceString ?? "";
        }

        public static string GetDefaultTreeNameFormat()
        {
            return defaultRecordNameFormat;
        }



        public static string GetRecordDescription(PQRecordProperties pqRecordProperties)
        {
            // System records get the system tag and a space in front of the normal description.
            string ret = GetRecordDescription(pqRecordProperties.MainType, pqRecordProperties.SubType, pqRecordProperties.RecordComplexity);
            if (pqRecordProperties.IsRecordSystem) return Resources.SystemRecordTag + " " + ret;
            return ret;
        }

        public static string SystemRecordTag { get { return Resources.SystemRecordTag; } }

        public static string GetRecordDescription(IntermediateData pqIntermediateData)
        {
            return GetRecordDescription(pqIntermediateData.Properties);
        }

        public static string GetWiringConfiguration(WiringConfiguration wiringConfiguration)
        {
            // Same lookup pattern as the enum helpers below: a fixed prefix plus the EnumHelper
            // text of the value forms the resource key.
            return GetString("WiringConfiguration" + EnumHelper<WiringConfiguration>.ToString(wiringConfiguration));
        }

        public static string GetPhaseWiring(PhaseWiring phaseWiring)
        {
            return GetString("PhaseWiring" + EnumHelper<PhaseWiring>.ToString(phaseWiring));
        }
        public static string GetRecordSyncType(RecordSyncType recordSyncType)
        {
            return GetString("RecordSyncType" + EnumHelper<RecordSyncType>.ToString(recordSyncType));
        }

        public static string GetRecordMainType(RecordMainType mainType)
        {
            return GetString("RecordMainType" + EnumHelper<RecordMainType>.ToString(mainType));
        }

        public static string GetRecordSubType(RecordSubType subType)
        {
            return GetString("RecordSubType" + EnumHelper<RecordSubType>.ToString(subType));
        }

        public static string GetRecordComplexity(RecordComplexity recComplexity)
        {
            return GetString("RecordComplexity" + EnumHelper<RecordComplexity>.ToString(recComplexity));
        }

        public static string GetRecordStopCause(RecordStopCause recordStopCause)
        {
            // The EnumHelper text is split on commas, and each trimmed part becomes its own key.
            // For example, text "A, B" yields RecordStopCauseA and RecordStopCauseB joined as "x,
            // y".
            string[] s = EnumHelper<RecordStopCause>.ToString(recordStopCause).Split(',');
            StringBuilder sb = new StringBuilder();
            foreach (var stopCause in s)
            {
                sb.Append(GetString("RecordStopCause" + stopCause.Trim()));
                sb.Append(", ");
            }

            if (recordStopCause == RecordStopCause.Undefined)
            {
                sb.Append(GetString("RecordStopCauseUndefined"));
                sb.Append(", ");
            }
            // Removes the final ", " separator. An empty builder stays empty.
            if (sb.Length >= 2) sb.Length -= 2;
            return sb.ToString();
        }

        public static string GetUnitName(Unit unit)
        {
            // Uses the UnitSymbol key prefix, which differs from the Unit prefix that GetUnit
            // uses.
            return GetString("UnitSymbol" + EnumHelper<Unit>.ToString(unit));
        }

        public static string GetUnitPrefixName(UnitPrefix unitPrefix)
        {
            return GetString("UnitPrefixSymbol" + EnumHelper<UnitPrefix>.ToString(unitPrefix));
        }

        public static string GetRecordDescription(RecordMainType mainType, RecordSubType subType,
            RecordComplexity recComplexity)
        {
            string recordMainType = GetRecordMainType(mainType);
            string recordSubType = GetRecordSubType(subType);

            // Transient records return a fixed description before the main-type switch, whatever
            // their main type or complexity.
            if (subType == RecordSubType.Transient) return Resources.RecordSubTypeTransientDescription;
            #region Complexity

            // Waveform records pass sub type and main type only. Event, alarm and
            // standard-compliance records show just the main type. IP and any other type also get
            // the complexity as the third argument; one without text leaves no trailing space.
            switch (mainType)
            {
                case RecordMainType.WaveformSnapshot:
                    return Format(templateRecordDefaultNameFormat, recordSubType, recordMainType);

                case RecordMainType.PowerQualityEN50160:
                case RecordMainType.PowerQualityGOST:
                case RecordMainType.AlarmTable:
                case RecordMainType.VoltageEventTable:
                    {
                        return recordMainType;
                    }

                case RecordMainType.IP:
                default:
                    return Format(templateRecordDefaultIpNameFormat, recordSubType, recordMainType,
                        GetRecordComplexity(recComplexity)).TrimEnd();
            }

            #endregion
        }

        public static string ApplicationFileTypeDescription
        {
            // The resource is expected to hold a {0} placeholder, which FormatWith fills with the
            // application short name.
            get { return Resources.ApplicationFileTypeDescription.FormatWith(VendorInfo.AppNameShort); }
        }

        public static string ApplicationFileTypeExtension
        {
            get
            {
                return Resources.ApplicationFileTypeExtension; // File extension for PowerView application
            }
        }

        public static string ApplicationFileTypeExtensionWildcard
        {
            get { return "*." + Resources.ApplicationFileTypeExtension; }
        }

        public static string PowerViewFilesExtensionFilters
        {
            get
            {
                // Builds a dialog filter of description|pattern pairs: the application files, XML
                // files and all files, in that order.
                return ApplicationFileTypeDescription + " (" + ApplicationFileTypeExtensionWildcard + ")|" +
                       ApplicationFileTypeExtensionWildcard + "|" +
                       Resources.XmlFiles + " (*.xml)|*.xml|" +
                       Resources.AllFiles + " (*.*)|*.*";
            }
        }

        public static string AllFilesExtensionFilters
        {
            // The "*" extension gives "description (*.*)|*.*".
            get { return GetDialogBoxFilterString(Resources.AllFiles, "*"); }
        }

        public static string AndAlsoAllFilesExtensionFilters
        {
            // Starts with "|" so it can be appended to another filter string to add an all-files
            // entry.
            get { return "|" + Resources.AllFiles + " (*.*)|*.*"; }
        }

        public static string BinaryFilesExtensionFilters
        {
            get { return GetDialogBoxFilterString(Resources.BinaryFiles, "bin"); }
        }

        public static string ExcelFilesExtensionFilters
        {
            get { return GetDialogBoxFilterString(Resources.ExcelFiles, "xlsx"); }
        }

        public static string CsvFilesExtensionFilters
        {
            get
            {
                return GetDialogBoxFilterString(Resources.CsvFiles, "csv");
            }
        }

        public static string RemoteConfigExtensionFilters
        {
            get
            {
                return GetDialogBoxFilterString(
                    Resources.RemConfFileDescription,
                    Resources.RemConfFileExtension);
            }
        }

        public static string VoltScannerConfigExtensionFilters
        {
            get
            {
                return GetDialogBoxFilterString(
                    Resources.VoltScannerConfigFileDescription,
                    Resources.VoltScannerConfigFileExtension);
            }
        }

        public static string GetDialogBoxFilterString(string description, string extension)
        {
            // For example, ("CSV files", "csv") gives "CSV files (*.csv)|*.csv".
            return description + " (*." + extension + ")|*." + extension;
        }

        public static string TabDelimitedExtensionFilters
        {
            get { return Resources.TextFiles + " (*.txt)|*.txt"; }
        }

        public static string GetUnit(Unit unit, UnitPrefix unitPrefix)
        {
            // The prefix text and unit text are concatenated without a space. For example, Milli
            // and Seconds give the milli prefix text followed by the seconds unit text.
            if (unitPrefix != UnitPrefix.None)
            {
                return GetString("UnitPrefix" + EnumHelper<UnitPrefix>.ToString(unitPrefix)) +
                       GetString("Unit" + EnumHelper<Unit>.ToString(unit));
            }
            return GetString("Unit" + EnumHelper<Unit>.ToString(unit));
        }

        public static string GetUnit(Unit unit)
        {
            return GetUnit(unit, UnitPrefix.None);
        }

        public static string GetUnit(UnitInfo unitInfo)
        {
            return GetUnit(unitInfo.Unit, unitInfo.UnitPrefix);
        }

        public static string GetIntervalTypeLong(IntervalType intervalType)
        {
            // Long interval names use the same key as the short ones with a "Long" suffix.
            return GetString("IntervalType" + EnumHelper<IntervalType>.ToString(intervalType) + "Long");
        }

        public static string GetIntervalTypeParentheses(IntervalType intervalType)
        {
            // Wraps the short interval name in parentheses, for use as the INTTYPE argument.
            return "(" + GetIntervalType(intervalType) + ")";
        }

        public static string GetIntervalType(IntervalType intervalType)
        {
            return GetString("IntervalType" + EnumHelper<IntervalType>.ToString(intervalType));
        }


        public static string GetIntervalTypeUnit(IPQMeasurementInfo pQCommonQuantityData)
        {
            // Produces the short interval name, a space and the unit in square brackets.
            return GetIntervalType(pQCommonQuantityData.IntervalType) +
                   " [" + GetUnit(pQCommonQuantityData) + "]";
        }


        public static string GetQuantityType(ISupportQuantityInfo pqCommonQuantityData)
        {
            // Reads the quantity type from the measurement's QuantityInfo and looks it up with the
            // "QType" prefix.
            return GetString("QType" +
                             EnumHelper<QuantityType>.ToString(pqCommonQuantityData.QuantityInfo.QuantityType));
        }

        public static string GetQuantityType(QuantityType quantityType)
        {
            return GetString("QType" +
                             EnumHelper<QuantityType>.ToString(quantityType));
        }

        public static string GetQuantityTypeUnit(IMeasurement pqCommonQuantityData)
        {
            return GetQuantityType(pqCommonQuantityData.QuantityInfo.QuantityType) +
                   " [" + GetUnit(pqCommonQuantityData) + "]";
        }

        public static string GetQuantityTypeUnitTwoRows(QuantityType quantityType, Unit unit, UnitPrefix unitPrefix)
        {
            // With no unit only the quantity name is returned, with no empty brackets. The two-row
            // variant puts the bracketed unit on a new line.
            if (unit != Unit.None)
            {
                return GetQuantityType(quantityType) + "\n [" +
                       GetUnit(unit, unitPrefix) + "]";
            }
            return GetQuantityType(quantityType);
        }

        public static string GetQuantityTypeUnit(QuantityType quantityType, Unit unit, UnitPrefix unitPrefix)
        {
            if (unit != Unit.None)
            {
                return GetQuantityType(quantityType) + " [" +
                       GetUnit(unit, unitPrefix) + "]";
            }
            return GetQuantityType(quantityType);
        }

        public static string GetQuantityCategoryUnit(QuantityCategory quantityCategory, Unit unit,
            UnitPrefix unitPrefix)
        {
            // Unlike the quantity-type variants, this always adds the brackets, even when the unit
            // is None.
            return GetQuantityCategory(quantityCategory) + " [" +
                   GetUnit(unit, unitPrefix) + "]";
        }

        public static string GetQuantityCategory(QuantityCategory quantityCategory)
        {
            return GetString("QCategory" +
                             EnumHelper<QuantityCategory>.ToString(quantityCategory));
        }

        public static string GetRepresentation(PQ.Representation representation)
        {
            return GetString("Representation" +
                             EnumHelper<PQ.Representation>.ToString(representation));
        }

        public static string GetSymbolOnly(QuantityType quantityType)
        {
            return GetSymbolOnly(quantityType, DisplayFormatting.PlainText);
        }

        public static string GetSymbolOnly(QuantityType quantityType, DisplayFormatting format)
        {
            // Looks up the symbol with the "QTypeSymbol" key prefix. The result does not depend on
            // the formatting argument.
            return GetString("QTypeSymbol" + EnumHelper<QuantityType>.ToString(quantityType));
        }

        public static string GetSymbolOnly(ISupportQuantityInfo pqCommonQuantityData)
        {
            return GetSymbolOnly(pqCommonQuantityData, DisplayFormatting.PlainText);
        }

        public static string GetSymbolOnly(ISupportQuantityInfo pqCommonQuantityData, DisplayFormatting format)
        {
            return GetSymbolOnly(pqCommonQuantityData.QuantityInfo.QuantityType);
        }

        public static string GetSymbolOnly(QuantityInfo quantityInfo)
        {
            return GetSymbolOnly(quantityInfo, DisplayFormatting.PlainText);
        }

        public static string GetSymbolOnly(QuantityInfo quantityInfo, DisplayFormatting format)
        {
            return GetSymbolOnly(quantityInfo.QuantityType, format);
        }

        public static string GetSymbolPhase(IPQMeasurementInfo measurement)
        {
            return GetSymbolPhase(measurement, DisplayFormatting.PlainText);
        }

        public static string GetSymbolPhase(IPQMeasurementInfo measurement, DisplayFormatting format)
        {
            // EN 50160 measurements show just the symbol, with no phase.
            if (measurement.QuantityInfo.QuantityType == QuantityType.EN50160)
            {
                return GetSymbolOnly(measurement.QuantityInfo);
            }
            return GetSymbolPhase(measurement.QuantityInfo, format);
        }

        public static string GetSymbolPhase(QuantityInfo quantityInfo)
        {
            return GetSymbolPhase(quantityInfo, DisplayFormatting.PlainText);
        }

        public static string GetSymbolPhase(QuantityInfo quantityInfo, DisplayFormatting format)
        {
            // Priority order: EN 50160, harmonic (list or single order), interharmonic (list or
            // single), signaling, and then the plain non-harmonic form.
            if (quantityInfo.QuantityType == QuantityType.EN50160)
            {
                return GetSymbolOnly(quantityInfo);
            }
            if (quantityInfo.IsHarmonic)
            {
                if (quantityInfo.IsHarmonicsListSnapshot)
                    return GetSymbolPhaseHarmonicList(quantityInfo, format);

                return GetSymbolPhaseHarmonic(quantityInfo.QuantityType, quantityInfo.PhaseType, quantityInfo.PhaseNumber,
                                              quantityInfo.HarmonicNumber, format);
            }
            if (quantityInfo.IsInterharmonic)
            {
                if (quantityInfo.IsHarmonicsListSnapshot)
                    return GetSymbolPhaseInterHarmonicList(quantityInfo, format);

                return GetSymbolPhaseInterHarmonic(quantityInfo.QuantityType, quantityInfo.PhaseType,
                                                   quantityInfo.PhaseNumber, quantityInfo.HarmonicNumber, format);
            }
            if (quantityInfo.QuantityType == QuantityType.Signaling)
                return GetSignalingSymbolPhase(quantityInfo);

            return GetSymbolPhaseNonHarmonic(quantityInfo.QuantityType, quantityInfo.PhaseType, quantityInfo.PhaseNumber,
                format);
        }

        private static string GetSignalingSymbolPhase(QuantityInfo quantityInfo)
        {
            // Signaling text combines symbol, phase text and the signaling frequency formatted
            // with two decimals and the hertz unit.
            return Format(templateSignalingSymbolPhase,
                GetSymbolOnly(quantityInfo.QuantityType),
                GetPhase(quantityInfo),
                GetValueWithUnit(quantityInfo.AdditionalInfo.SignalingFrequency, Unit.Hertz));
        }

        private static string GetSymbolPhaseHarmonicList(QuantityInfo quantityInfo, DisplayFormatting format)
        {
            // List snapshots show the non-harmonic symbol-phase text inside the list template
            // instead of a single harmonic order.
            return Format(templateSymbolPhaseHarmonicList, GetSymbolPhaseNonHarmonic(quantityInfo, format));
        }

        private static string GetSymbolPhaseInterHarmonicList(QuantityInfo quantityInfo, DisplayFormatting format)
        {
            return Format(templateSymbolPhaseInterHarmonicList, GetSymbolPhaseNonHarmonic(quantityInfo, format));
        }

        public static string GetSymbolPhaseNonHarmonic(QuantityType quantityType, PhaseType phaseType,
            int phaseNo)
        {
            return GetSymbolPhaseNonHarmonic(quantityType, phaseType, phaseNo, DisplayFormatting.PlainText);
        }

        public static string GetSymbolPhaseNonHarmonic(QuantityInfo quantityInfo, DisplayFormatting format)
        {
            return GetSymbolPhaseNonHarmonic(quantityInfo.QuantityType, quantityInfo.PhaseType,
                quantityInfo.PhaseNumber, format);
        }

        public static string GetSymbolPhaseNonHarmonic(QuantityType quantityType, PhaseType phaseType, int phaseNo,
            DisplayFormatting format)
        {
            // Totals and frequency have no phase number. Power, power factor and unsymmetry use
            // the totals template; other categories use the phase template with an empty phase.
            if (phaseType == PhaseType.Totals || quantityType == QuantityType.Frequency)
            {
                QuantityCategory cat = quantityType.GetQuantityCategory();
                if (cat == QuantityCategory.Power ||
                    cat == QuantityCategory.PowerFactor || cat == QuantityCategory.Unsymmetry)
                    return Format(templateSymbolTotals, GetSymbolOnly(quantityType, format),
                        GetQualifier(quantityType.GetQualifier(), format),
                        GetQuantitySign(quantityType.GetQuantitySign(), format));

                return Format(templateSymbolAndPhase, GetSymbolOnly(quantityType, format), string.Empty,
                    GetQualifier(quantityType.GetQualifier(), format),
                    GetQuantitySign(quantityType.GetQuantitySign(), format));
            }
            // Phase number 0 selects the neutral template. The phase text still comes from
            // GetPhaseNumber, which gives "0" for the Phase type and "01" for the Line type.
            if (phaseNo == 0)
                return Format(templateSymbolAndPhaseNeutral, GetSymbolOnly(quantityType, format),
                    GetPhaseNumber(phaseType, phaseNo),
                    GetQualifier(quantityType.GetQualifier(), format),
                    GetQuantitySign(quantityType.GetQuantitySign(), format));

            return Format(templateSymbolAndPhase, GetSymbolOnly(quantityType, format),
                GetPhaseNumber(phaseType, phaseNo),
                GetQualifier(quantityType.GetQualifier(), format),
                GetQuantitySign(quantityType.GetQuantitySign(), format));
        }

        public static string GetSymbolVector(QuantityType quantityType)
        {
            // Vector symbols use the QTypeVector key and leave phase and qualifier empty. Only the
            // sign is filled in.
            return Format(templateSymbolAndPhase, GetString("QTypeVector" + EnumHelper<QuantityType>.ToString(quantityType)), string.Empty, string.Empty,
                GetQuantitySign(quantityType.GetQuantitySign(), DisplayFormatting.PlainText));
        }

        public static string GetQuantitySign(ISupportQuantityInfo qInfo)
        {
            return GetQuantitySign(qInfo.QuantityInfo.QuantitySign);
        }

        public static string GetQuantitySign(QuantitySign quantitySign)
        {
            return GetQuantitySign(quantitySign, DisplayFormatting.PlainText);
        }

        public static string GetQuantitySign(QuantitySign quantitySign, DisplayFormatting format)
        {
            // None and All carry no sign text. Otherwise the TreeViewNodeText bit chooses between
            // the interleaved tree-view text and the plain resource text.
            if (quantitySign == QuantitySign.None || quantitySign == QuantitySign.All) return "";
            if ((format & DisplayFormatting.TreeViewNodeText) == 0)
            {
                return GetString("QSign" + EnumHelper<QuantitySign>.ToString(quantitySign));
            }

            switch (quantitySign)
            {
                case QuantitySign.Negative: return treeViewSignNegative;
                case QuantitySign.Positive: return treeViewSignPositive;
                // In tree-view mode, any sign other than negative or positive yields an empty
                // string.
                default: return string.Empty;
            }
        }

        public static string GetQualifier(ISupportQuantityInfo qInfo)
        {
            return GetQualifier(qInfo.QuantityInfo.Qualifier);
        }

        public static string GetQualifier(Qualifier qualifier)
        {
            return GetQualifier(qualifier, DisplayFormatting.PlainText);
        }

        public static string GetQualifier(Qualifier qualifier, DisplayFormatting format)
        {
            // Mirrors GetQuantitySign: All and None yield nothing, and tree-view mode returns the
            // interleaved capacitive or inductive text.
            if (qualifier == Qualifier.All || qualifier == Qualifier.None) return "";
            if ((format & DisplayFormatting.TreeViewNodeText) == 0)
            {
                return GetString("Qualifier" + EnumHelper<Qualifier>.ToString(qualifier));
            }

            switch (qualifier)
            {
                case Qualifier.Capacitive: return treeViewQualifierCapacitive;
                case Qualifier.Inductive: return treeViewQualifierInductive;
                default: return string.Empty;
            }
        }

        public static string GetSymbolPhaseHarmonic(QuantityType quantityType, PhaseType phaseType, int phaseNo,
            int harmNo)
        {
            return GetSymbolPhaseHarmonic(quantityType, phaseType, phaseNo, harmNo, DisplayFormatting.PlainText);
        }

        public static string GetSymbolPhaseHarmonic(QuantityType quantityType, PhaseType phaseType, int phaseNo,
            int harmNo, DisplayFormatting format)
        {
            // The inner symbol-phase text is always built in plain-text form. The harmonic order
            // is inserted as a string.
            return Format(templateSymbolPhaseHarmonic, GetSymbolPhaseNonHarmonic(quantityType, phaseType, phaseNo),
                harmNo.ToString());
        }

        public static string GetSymbolPhaseInterHarmonic(QuantityType quantityType, PhaseType phaseType,
            int phaseNo,
            int harmNo, DisplayFormatting format)
        {
            // Same composition as the harmonic case, using the interharmonic template.
            return Format(templateSymbolPhaseInterHarmonic,
                GetSymbolPhaseNonHarmonic(quantityType, phaseType, phaseNo),
                harmNo.ToString());
        }

        public static string GetHarmonicNumber(QuantityInfo quantityInfo)
        {
            return GetHarmonicNumber(quantityInfo.HarmonicNumber);
        }

        public static string GetHarmonicNumber(int harmNo)
        {
            // Formats through the harmonic-number template, so the number follows CurrentCulture's
            // number format.
            return Format(templateHarmonicNumber, harmNo);
        }

        public static string GetPhaseNumber(PhaseType phaseType, int phaseNo)
        {
            switch (phaseType)
            {
                case PhaseType.Line:
                    // Line types show consecutive phase pairs that wrap around: 1 gives "12", 2
                    // gives "23" and 3 gives "31". Phase types show just the number, and others
                    // show nothing.
                    int revPhase = phaseNo + 1;
                    if (revPhase == 4) revPhase = 1;
                    return phaseNo + revPhase.ToString();
                case PhaseType.Phase: return phaseNo.ToString();
                default: return "";
            }
        }

        public static string GetSymbolInterval(QuantityType quantityType, IntervalType intervalType)
        {
            // Produces the symbol followed by the short interval name in parentheses, for example
            // symbol(interval).
            return GetString("QTypeSymbol" + EnumHelper<QuantityType>.ToString(quantityType)) + "(" +
                   GetString("IntervalType" + EnumHelper<IntervalType>.ToString(intervalType)) + ")";
        }

        public static string GetSymbolPhaseUnit(ISupportQuantityUnit iSupportQuantityUnit)
        {
            // EN 50160 quantities return a fixed multiple-harmonics label instead of symbol and
            // unit.
            if (iSupportQuantityUnit.QuantityInfo.QuantityType == QuantityType.EN50160)
            {
                return GetString("QTypeMultipleHarmonicsAnalysis");
            }
            return Format(templateSymbolUnitInterval, GetSymbolPhase(iSupportQuantityUnit.QuantityInfo),
                GetUnit(iSupportQuantityUnit.UnitInfo), "");
        }

        public static string GetSymbolUnit(ISupportQuantityUnit iSupportQuantityUnit)
        {
            if (iSupportQuantityUnit.QuantityInfo.QuantityType == QuantityType.EN50160)
            {
                return GetString("QTypeMultipleHarmonicsAnalysis");
            }
            return Format(templateSymbolUnitInterval, GetSymbolOnly(iSupportQuantityUnit.QuantityInfo),
                GetUnit(iSupportQuantityUnit.UnitInfo), "");
        }

        public static string GetSymbolPhaseUnit(QuantityType quantityType,
            Unit unit, UnitPrefix unitPrefix)
        {
            // Always formats the quantity as a total with phase 0, with an empty interval slot.
            return Format(templateSymbolUnitInterval,
                GetSymbolPhaseNonHarmonic(quantityType, PhaseType.Totals, 0),
                GetUnit(unit, unitPrefix), "");
        }

        public static string GetSymbolPhaseUnitInterval(IPQMeasurementInfo pqCommonQuantityData)
        {
            return GetSymbolPhaseUnitInterval(pqCommonQuantityData, DisplayFormatting.PlainText);
        }
        public static string GetSymbolPhaseUnitInterval(IPQMeasurementInfo pqCommonQuantityData,
            DisplayFormatting format)
        {
            string interval;
            // The RmsAvg interval is the one case left without a suffix; every other interval type
            // is appended in parentheses.
            if (pqCommonQuantityData.IntervalType != IntervalType.RmsAvg)
            {
                interval = GetIntervalTypeParentheses(pqCommonQuantityData.IntervalType);
            }
            else
            {
                interval = "";
            }

            return Format(templateSymbolUnitInterval, GetSymbolPhase(pqCommonQuantityData, format),
                GetUnit(pqCommonQuantityData), interval);
        }

        public static string GetRecordDetails(PQRecordProperties pqRecordProperties)
        {
            string details = "";

            // System records get no details, so the result is just the tagged description.
            if (!pqRecordProperties.IsRecordSystem)
            {
                string lengthDescription = NotAvailable;
                TimeSpan timePeriod = TimeSpan.MinValue;
                if (pqRecordProperties.IsRecordWaveformSnapshot ||
                    pqRecordProperties.IsRecordTriggered ||
                    pqRecordProperties.IsRecordTransient)
                {
                    // Waveform, triggered and transient records measure their length from actual
                    // stop minus actual start.
                    timePeriod = pqRecordProperties.ActualStopTime.Subtract(pqRecordProperties.ActualStartTime);
                }
                else
                {
                    // Logging records multiply the interval count by the interval length in
                    // seconds. For example, 1008 intervals of 600 s give 604800 s, which is 7
                    // days. Without an interval length the actual start-stop span is used.
                    if (pqRecordProperties.ActualSettingsUsed.IntervalDuration > 0)
                    {
                        timePeriod = TimeSpan.FromSeconds(pqRecordProperties.NumberOfIntervals *
                                                          pqRecordProperties.ActualSettingsUsed.IntervalDuration);
                    }
                    else
                    {
                        timePeriod = pqRecordProperties.ActualStopTime.Subtract(pqRecordProperties.ActualStartTime);
                    }
                }

                lengthDescription = GetDuration(timePeriod);
                // The stop-cause flag marks an estimated end, and the note is appended after the
                // duration text.
                if ((pqRecordProperties.StopCause & RecordStopCause.RecordEndTimeEstimated) > 0)
                {
                    lengthDescription += " " + GetString("EndTimeEstimated");
                }

                // The details template takes the start time and the length text and begins with a
                // comma, so it is appended directly after the description.
                details = Format(templateRecordDetailsFormat, pqRecordProperties.ActualStartTime,
                    lengthDescription);
            }

            return GetRecordDescription(pqRecordProperties) + details;
        }

        public static string GetRecordDetailsFirstRow(PQRecordProperties pqRecordProperties)
        {
            // The first row combines the description with channel and interval counts taken from
            // the record properties.
            return GetRecordDescription(pqRecordProperties) +
                   Format(templateRecordDetailsFirstRow, pqRecordProperties.NumberOfChannels,
                       pqRecordProperties.NumberOfIntervals);
        }

        public static string GetRecordDetailsSecondRow(PQRecordProperties pqRecordProperties)
        {
            return Format(templateRecordDetailsSecondRow, pqRecordProperties.ActualStartTime,
                pqRecordProperties.ActualStopTime);
        }


        public static string GetUnit(IPQMeasurementInfo pqCommonQuantityData)
        {
            return GetUnit(pqCommonQuantityData.UnitInfo);
        }

        public static object GetGroupCriteriaType(GroupCriteria groupCriteria)
        {
            // Returns the group-by label from the "GroupBy" resource key, typed as object.
            return GetString("GroupBy" + EnumHelper<GroupCriteria>.ToString(groupCriteria));
        }

        public static string ApplicationFullName
        {
            get { return VendorInfo.AppNameLong; }
        }

        public static string ApplicationVendorName
        {
            get { return VendorInfo.CompanyShort; }
        }

        public static string ApplicationShortName
        {
            get { return VendorInfo.AppNameShort; }
        }

        public static string ApplicationShortVersion
        {
            get { return shortVersion; }
        }

        public static string ApplicationFullVersion
        {
            get { return fullVersionInfo; }
        }

        public static string BuildNo
        {
            get { return buildNo; }
        }

        static private void SetApplicationFullVersion(string version)
        {
            // The short version is the resource prefix plus the raw product version string.
            shortVersion = Resources.VersionShort + version;

            // Adds the process bitness (64-bit, 32-bit under WoW64, or plain 32-bit) and then the
            // culture name.
            fullVersionInfo = shortVersion +
                              (Utility.IsApp64Bit ? " (64-bit)" : (Utility.IsWoW64 ? " (32-bit/64WoW)" : " (32-bit)"))
                              + ", " + CurrentLocale;

            string[] lenDot = version.Split('.');

            buildNo = lenDot[lenDot.Length - 1];

            // Builds that are not official also show the working-copy path in the full version
            // text.
            if (!SvnBuild.IsOfficial)
            {
                fullVersionInfo += " Unnofficial (" + SvnBuild.WorkingCopyProjectPath + ")";
            }
        }

        public static string GetApplicationNameAndFullVersion()
        {
            return ApplicationFullName + " " + fullVersionInfo ;
        }

        public static string InvalidPQDataFile(string fileName, string version)
        {
            // Format file name and version into template

            return Format(invalidPQDataFileTemplate, fileName, version);
        }

        public static string InvalidPQDataFileSuccess()
        {
            // LOG_FILE becomes index 0, which receives the log file name.
            return Format(Resources.ErrorInvalidPQDataSuccessText.Replace("LOG_FILE", "0"), Log.LogFileName);
        }

        public static string NumberOfRecordsInSite(int number)
        {
            // The template is built only on the first call. Later calls, even after a culture
            // change, reuse it.
            if (numberOfRecordsInSite == null)
            {
                StringBuilder sb = new StringBuilder(Resources.NumberOfRecordsInSite);
                sb.Replace("REC_NUM", "0");
                numberOfRecordsInSite = sb.ToString();
            }

            return Format(numberOfRecordsInSite, number);
        }

        #region Numerical formatting
        public static string GetRmsTableEntry(ScalarValue singleRmsValue)
        {
            // Uses the measurement's own phase number for the line-pair label.
            return GetRmsTableEntry(singleRmsValue, singleRmsValue.QuantityInfo.PhaseNumber);
        }

        public static string GetRmsTableEntry(double value)
        {
            // NaN and infinities show the empty-entry text. Finite values get two decimals and
            // group separators.
            if (!double.IsNaN(value) && !double.IsInfinity(value))
            {
                return value.ToString("#,##0.00");
            }
            return EmptyRmsTableEntry;
        }

        public static string GetRmsTableEntry(QuantityInfo qInfo, UnitInfo uInfo, double val, int phaseNo)
        {
            if (!double.IsInfinity(val) && !double.IsNaN(val))
            {
                // Voltage values are shown without their sign.
                if (qInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.Voltage)
                {
                    val = Math.Abs(val);
                }
                // Line values can carry a phase-pair label. For example, phase 3 gives revPhase 4,
                // which wraps to 1, so the label reads "(symbol31) 400.00 qualifier".
                if (PresentationOptions.DisplayRmsLineValuesWithPhaseNumber && qInfo.PhaseType == PhaseType.Line)
                {
                    int revPhase = phaseNo + 1;
                    if (revPhase == 4) revPhase = 1;
                    return Format("({2}{3}{4}) {0:#,##0.00} {1}", val, GetQualifier(qInfo.Qualifier),
                                  Resources.QTypeSymbolLineVoltage, phaseNo, revPhase);
                }
                // Temperature and current always get two decimals followed by the qualifier text.
                if (qInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.Temperature ||
                    qInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.Current)
                {
                    return Format("{0:#,##0.00} {1}", val, GetQualifier(qInfo.Qualifier));
                }
                if (qInfo.QuantityType == QuantityType.Frequency)
                {
                    // Frequency always gets three decimals, for example "50.012".
                    return val.ToString("#,##0.000");
                }
                // Aims at five significant digits from the rounded integer part's length. 230.4
                // rounds to "230" and gets 2 decimals; 12345.6 leaves 0, which is raised to 1; 0.5
                // rounds away from zero to 1 and gets 4 decimals.
                int digitsLeft = 5 - ((int)Math.Round(val, 0, MidpointRounding.AwayFromZero)).ToString().Length;
                if (digitsLeft <= 0)
                    digitsLeft = 1;
                
                var digits = new string('0', digitsLeft);
                // Unlike Format, double.ToString here uses the thread's current culture for
                // separators.
                return val.ToString("#,##0." + digits);
            }

            return EmptyRmsTableEntry;
        }

        public static string GetRmsTableEntry(ISupportQuantityUnitValue singleRmsValue, int phaseNo)
        {
            return GetRmsTableEntry(singleRmsValue.QuantityInfo, singleRmsValue.UnitInfo, singleRmsValue.Value,
                                    phaseNo);
        }

        public static string EmptyRmsTableEntry
        {
            get { return Resources.EmptyRmsTableEntry; }
        }
        #endregion

        public static string LongDateTimeWithMs
        {
            get { return longDateTimeWithMs; }
        }

        public static string LongDateTimeWithoutMs
        {
            get
            {
                return longDateTimeWithoutMs;
            }
        }

        public static string LongTimeWithMs
        {
            get { return longTimePatternWithMs; }
        }


        public static string LongDateTimeWithoutMsTwoRows
        {
            get { return longDateTimeWithoutMsTwoRows; }
        }

        public static string LongTimeWithoutMs
        {
            get
            {
                return longTimePatternWithoutMs;
            }
        }

        public static string LongDateOnly
        {
            get { return datePattern; }
        }

        public static string GetLongDateTimeWithMs(DateTime dateTime)
        {
            // Values at or before the Unix minimum date, or equal to DateTime.MaxValue, show the
            // "Unspecified" text instead of a date.
            if (dateTime > UnixTime.MinUnixDateTime && dateTime != DateTime.MaxValue)
            {
                return dateTime.ToString(LongDateTimeWithMs);
            }
            return GetString("Unspecified");
        }

        public static string GetLongDateTimeWithoutMs(DateTime dateTime)
        {
            if (dateTime > UnixTime.MinUnixDateTime && dateTime != DateTime.MaxValue)
            {
                return dateTime.ToString(LongDateTimeWithoutMs);
            }
            return GetString("Unspecified");
        }

        public static string GetLongTimeWithMs(DateTime dateTime)
        {
            if (dateTime > UnixTime.MinUnixDateTime && dateTime != DateTime.MaxValue)
            {
                return dateTime.ToString(LongTimeWithMs);
            }
            return GetString("Unspecified");
        }

        public static string NotApplicable
        {
            get { return Resources.NotApplicable; }
        }

        public static string NotAvailable
        {
            get { return Resources.NotAvailable; }
        }

        public static string GetPhase(int p)
        {
            // Phase 0 is shown as neutral. Other numbers are inserted into the phase template.
            if (p == 0)
                return Resources.TemplatePhaseNeutral;
            return Format(Resources.TemplatePhase, p);
        }

        public static string GetPhase(PhaseType phaseType, int no)
        {
            // Totals come first, then neutral for number 0. Otherwise line types get pair labels
            // such as "23" through GetPhaseNumber.
            if (phaseType == PhaseType.Totals) return Resources.TotalsShort;
            if (no == 0) return Resources.TemplatePhaseNeutral;
            return Format(Resources.TemplatePhase, GetPhaseNumber(phaseType, no));
        }

        public static string GetPhase(ISupportQuantityInfo meas)
        {
            return GetPhase(meas.QuantityInfo.PhaseType, meas.QuantityInfo.PhaseNumber);
        }

        public static string GetPhase(IQuantityInfo qInfo)
        {
            return GetPhase(qInfo.PhaseType, qInfo.PhaseNumber);
        }

        public static string GetIpTimeDataTemplate()
        {
            return ipTimeDataTemplate;
        }

        public static string GetWaveformTimeDataTemplate()
        {
            return waveformTimeDataTemplate;
        }

        public static string GetEventType(EventType eventType)
        {
            return GetString("EventType" + EnumHelper<EventType>.ToString(eventType));
        }

        public static string GetEventTypeShort(EventType eventType)
        {
            return GetString("EventTypeBrief" + EnumHelper<EventType>.ToString(eventType));
        }

        public static string GetAlarmType(AlarmType alarmType)
        {
            return GetString("AlarmType" + EnumHelper<AlarmType>.ToString(alarmType));
        }

        public static string EventDidNotEnd
        {
            get { return Resources.EventDidNotEnd; }
        }

        public static string GetEventGroupDescription(PQEvent eventGroup)
        {
            string description = "";
            // System and unknown groups show fixed texts. Other groups list their event types and,
            // when there are sub-events, add the combined phase and duration.
            if (eventGroup.IsEventTypeSystem)
            {
                description = GetEventType(EventType.SystemEventGroup);
            }
            else if (eventGroup.IsEventTypeUnknownGroup)
            {
                description = GetEventType(EventType.UnknownGroup);
            }
            else
            {
                description = GetEventTypeList(eventGroup.Type);
                if (eventGroup.SubEvents.Count > 0)
                {
                    LocalizedPQMultiphaseEvent pqMultiphaseEvent = new LocalizedPQMultiphaseEvent(eventGroup);

                    description += " (" + pqMultiphaseEvent.Phase + ")";

                    string duration = GetDuration(pqMultiphaseEvent.Duration);
                    description += " - " + duration;
                }
            }
            // "- " is put before the description here, not in the template.
            return Format(templateEventGroupDescription, eventGroup.StartTime, "- " + description);
        }

        public static string GetLocalizedEnumList<T>(T enumValue, Func<T, string> projection) where T : struct, IConvertible
        {
            StringBuilder sb = new StringBuilder();
            // Each defined non-zero member whose bits are all set in the value is listed. For
            // example, value 5 with members 1, 2 and 4 lists 1 and 4. A multi-bit member appears
            // only when every one of its bits is set.
            int value = (int)Convert.ToUInt32(enumValue);

            foreach (T stopCauseFlag in Enum.GetValues(typeof(T)))
            {
                int toTest = (int)Convert.ToUInt32(stopCauseFlag);

                if (toTest == 0) continue;

                if ((value & toTest) == toTest)
                {
                    sb.Append(projection(stopCauseFlag));
                    sb.Append(", ");
                }
            }
            // The separator is trimmed only when the builder is longer than two characters. An
            // empty result stays empty.
            if (sb.Length > 2) sb.Length -= 2;
            return sb.ToString();
        }

        public static string GetEventTypeList(EventType eventType)
        {
            StringBuilder sb = new StringBuilder();

            foreach (EventType t in Enum.GetValues(typeof(EventType)))
            {
                // Members with any bit in positions 32 to 34 are skipped. Unlike
                // GetLocalizedEnumList, a member is listed when it shares any bit with the value,
                // not all of them.
                if (((long)t & 0x700000000L) != 0) continue;

                if (((long)(eventType & t)) > 0)
                {
                    sb.Append(GetEventType(t));
                    sb.Append(", ");
                }
            }
            if (sb.Length > 2) sb.Length -= 2;
            return sb.ToString();
        }

        public static string GetEventGroupTypeList(PQEvent eventGroup)
        {
            // Same system and unknown checks as GetEventGroupDescription, but returning only the
            // type list.
            if (eventGroup.IsEventTypeSystem)
            {
                return GetEventType(EventType.SystemEventGroup);
            }
            if (eventGroup.IsEventTypeUnknownGroup)
            {
                return GetEventType(EventType.UnknownGroup);
            }
            return GetEventTypeList(eventGroup.Type);
        }

        public static string NotImplemented
        {
            get { return Resources.NotImplemented; }
        }

        public static string SiteUnknown
        {
            get
            {
                return Resources.SiteUnknown;
            }
        }

        public static string SubSiteUnknown { get { return Resources.SubSiteUnknown; } }

        public static string GetFriendlyInstrumentName(PQInstrument pqDataInstrument)
        {
            // Produces the vendor short name, a space and the instrument model.
            return ApplicationVendorName + " " + pqDataInstrument.Model;
        }

        public static string GetInstrumentFamily(Family family)
        {
            return GetString("InstrumentFamily" + EnumHelper<Family>.ToString(family));
        }

        public static string GetWaveformTimeAxisName()
        {
            return waveformTimeAxisName;
        }

        public static string GetUtcTimeAxisName()
        {
            return Resources.UTCTime;
        }

        public static Bitmap GetSmallNodeIcon(DataNodeType dataNodeType)
        {
            // The indexer throws only for values outside the enum. A null entry from a missing
            // resource falls back to the waveform-data icon.
            Bitmap retVal = smallIconsByNodeType[dataNodeType];
            if (retVal != null) return retVal;
            return Resources.IconWaveformDataSmall;
        }

        public static Bitmap GetSmallNodeIcon(string resourceName)
        {
            return (Bitmap)rm.GetObject(resourceName);
        }

        public static Bitmap GetSmallNodeIcon(DataNode dataNode)
        {
            Bitmap retVal = null;
            // Groups take their icon from their grouping criteria and parent node, power groups
            // from the energy direction, and other nodes from the node-type table. Any null result
            // falls back to the waveform-data icon.
            switch (dataNode.DataNodeType)
            {
                case DataNodeType.Group:
                    if (dataNode.Model != null)
                    {
                        retVal = GetGroupIcon(dataNode.Model.GroupCriteria, dataNode.Parent.DataNodeType,
                                              dataNode.QuantityType, dataNode.PhaseType, dataNode.PhaseNo);
                    }
                    break;
                case DataNodeType.PowerGroup:
                    if (dataNode.QuantityType.GetEnergyDirection() == EnergyDirection.Motor)
                        retVal = Resources.IconQuantityMotorIpSmall;
                    else
                    {
                        retVal = Resources.IconQuantityGeneratorIpSmall;
                    }
                    break;

                default:
                    retVal = smallIconsByNodeType[dataNode.DataNodeType];
                    break;
            }
            if (retVal != null) return retVal;
            return Resources.IconWaveformDataSmall;
        }

        public static Bitmap GetGroupIcon(GroupCriteria groupCriteria, DataNodeType parentNodeType, QuantityType quantityType, PhaseType phaseType, int phaseNo)
        {
            Bitmap retVal = null;
            // The quantity type is stripped so it matches the keys of the IP icon table.
            quantityType = quantityType.GetQuantityTypeWithoutQualifierAndSign();
            if (groupCriteria == GroupCriteria.IntervalType)
            {
                retVal = smallIconsIpByQuantity[quantityType];
            }
            else if (groupCriteria == GroupCriteria.Phase)
            {
                if (phaseType == PhaseType.Phase)
                {
                    // phaseNo must lie in 0 to 3, or the array access throws.
                    retVal = smallIconsByPhaseNo[phaseNo];
                }
                else
                {
                    retVal = Resources.IconWaveformDataSmall;
                }
            }

            // Criteria other than interval type and phase, or a missing icon, give the
            // unknown-quantity icon.
            if (retVal != null) return retVal;
            return Resources.IconQuantityUnknown;
        }

        public static Bitmap IconUnknown
        {
            get { return Resources.IconQuantityUnknown; }
        }

        public static Bitmap GetSmallIconIpByDirection(EnergyDirection energyDirection)
        {
            switch (energyDirection)
            {
                case EnergyDirection.Motor: return Resources.IconQuantityMotorIpSmall;
                case EnergyDirection.Generator: return Resources.IconQuantityGeneratorIpSmall;
                default: return Resources.IconGroupSmall;
            }
        }

        public static Bitmap GetSmallIconIpPowerEnergy()
        {
            return Resources.IconQuantityActivePowerIpSmall;
        }

        public static Bitmap GetSmallIconUnknown()
        {
            return Resources.IconQuantityUnknown;
        }

        /// <summary>
        /// Valid phase numbers are 0 to 3. Others throw IndexOutOfRangeException.
        /// </summary>
        public static Bitmap GetSmallIconIpByPhase(int phaseNumber)
        {
            return smallIconsByPhaseNo[phaseNumber];
        }

        public static Bitmap GetSmallIconHarmByPhase(int phaseNumber)
        {
            return smallHarmIconsByPhaseNo[phaseNumber];
        }

        internal static Bitmap GetSmallIconIpByPhase(PhaseType phaseType, int p)
        {
            // Totals get a dedicated icon. Everything else is indexed by phase number.
            if (phaseType == PhaseType.Totals)
                return smallTotalsIcon;
            return GetSmallIconIpByPhase(p);
        }

        public static Bitmap GetSmallIconIpHarmonics()
        {
            return Resources.IconHarmonicsDataSmall;
        }

        public static Bitmap GetSmallIconWfHarmonics()
        {
            return Resources.IconHarmonicsDataSmall;
        }

        public static Bitmap GetSmallIconViewSnapshots()
        {
            return Resources.IconViewSnapshotSmall;
        }

        public static Bitmap GetSmallIconIpByQuantity(QuantityType quantity)
        {
            // Strips qualifier and sign before lookup, matching how LoadIcons built the keys.
            return smallIconsIpByQuantity[quantity.GetQuantityTypeWithoutQualifierAndSign()];
        }

        public static Bitmap GetSmallIconWfByQuantity(QuantityType quantity)
        {
            return smallIconsWfByQuantity[quantity.GetQuantityTypeWithoutQualifierAndSign()];
        }

        public static Bitmap GetLargeIcon(DataNode dataNode)
        {
            return largeIcons[dataNode.DataNodeType];
        }

        public static string GetWaveformGroupName(QuantityType quantityType)
        {
            return GetQuantityType(quantityType.GetQuantityTypeWithoutQualifierAndSign());
        }

        public static string GetLoggingGroupName(QuantityType quantityType)
        {
            return GetQuantityType(quantityType.GetQuantityTypeWithoutQualifierAndSign());
        }

        private static string GetInrushStartMarkerText(DateTime dateTime)
        {
            return Format(templateInrushStartMarkerText, dateTime);
        }

        private static string GetWfTriggerMarkerText(DateTime dateTime)
        {
            return Format(templateTriggerMarkerText, dateTime);
        }

        private static string GetTransientMarkerText(DateTime dateTime)
        {
            return Format(templateTransientMarkerText, dateTime);
        }

        public static string GetGroupName(GroupCriteria groupBy, DataNodeType parentNodeType, QuantityType quantityType,
            PhaseType phaseType, int phaseNo)
        {
            // Energy direction is an exact match, while phase and interval type are bit tests.
            // Phase is tested first, so a value with both bits groups by phase.
            if (groupBy == GroupCriteria.EnergyDirection)
            {
                return GetEnergyDirection(quantityType);
            }
            if ((groupBy & GroupCriteria.Phase) > 0)
            {
                return GetPhaseDescription(phaseType, phaseNo);
            }
            if ((groupBy & GroupCriteria.IntervalType) > 0)
            {
                // Logging-style parent records get the logging group name; every other parent gets
                // the waveform group name.
                switch (parentNodeType)
                {
                    case DataNodeType.RecordGeneral:
                    case DataNodeType.RecordIp:
                    case DataNodeType.RecordInrush:
                    case DataNodeType.RecordVoltageQuality:
                        {
                            return GetLoggingGroupName(quantityType);
                        }
                    default:
                        return (GetWaveformGroupName(quantityType));
                }
            }
            return Resources.UnknownGroupName;
        }

        public static string GetEnergyDirection(QuantityType quantityType)
        {
            return GetEnergyDirection(quantityType.GetEnergyDirection());
        }

        public static string GetEnergyDirection(EnergyDirection energyDirection)
        {
            return GetString("EnergyDirection" + EnumHelper<EnergyDirection>.ToString(energyDirection));
        }

        public static string GetPhaseDescription(PhaseType phaseType, int phaseNo)
        {
            switch (phaseType)
            {
                // Totals and phases use fixed descriptions. A phase number above 0 fills
                // {PHASE_NO}; a line type fills it with a pair label such as "31".
                case PhaseType.Totals:
                    return Resources.TotalsDescription;
                case PhaseType.Phase:

                    if (phaseNo > 0)
                    {
                        return Format(Resources.PhaseDescription.Replace("{PHASE_NO}", "{0}"), phaseNo);
                    }
                    return Format(Resources.PhaseNeutralDescription);
                case PhaseType.Line:
                    return Format(Resources.LineDescription.Replace("{PHASE_NO}", "{0}"),
                        GetPhaseNumber(phaseType, phaseNo));
                default:
                    return string.Empty;
            }
        }

        public static object GetPhaseDescription(ISupportQuantityUnit pqCommonActual)
        {
            // Returns the description typed as object, taken from the measurement's phase type and
            // number.
            return GetPhaseDescription(pqCommonActual.QuantityInfo.PhaseType, pqCommonActual.QuantityInfo.PhaseNumber);
        }

        /// <summary>
        /// Selects whether a worst-case harmonic note is placed before the tooltip. Only the first
        /// value has a branch in GetEn50160Tooltip.
        /// </summary>
        public enum EN50160ToolTipHarmonicInfo
        {
            DisplayWorstCaseNoteBeforeTooltip, DisplayWithQuantity
        }
        public static string GetEn50160Tooltip(PQCriteriaResult analysis, EN50160ToolTipHarmonicInfo harmonicNumberInfo)
        {
            PQCriteria pqRes = analysis.PQCriteria;
            // Criteria with no quantity type produce an empty tooltip.
            if (pqRes.QuantityInfo.QuantityType == QuantityType.None)
            {
                return string.Empty;
            }
            string pass_fail = analysis.Passed ?
                Resources.En50160Passed.ToUpper() :
                Resources.En50160Failed.ToUpper();
            // A positive reference turns percentage thresholds into absolute values. For example,
            // 90 % of 230 gives 207 and 110 % gives 253. Otherwise the thresholds are used as they
            // are.
            double minValue = pqRes.ReferenceValue > 0 ? pqRes.MinThreshold * pqRes.ReferenceValue / 100d : pqRes.MinThreshold;
            double maxValue = pqRes.ReferenceValue > 0 ? pqRes.MaxThreshold * pqRes.ReferenceValue / 100d : pqRes.MaxThreshold;
            string unit = GetUnit(pqRes.UnitInfo.Unit, pqRes.UnitInfo.UnitPrefix);
            string template;
            string quantity;
            string preDescription = string.Empty;

            // Event criteria use the events template and the event type as the quantity text.
            if (pqRes.QuantityInfo.QuantityType == QuantityType.Events)
            {
                template = templateVoltageQualityEventsDescription;
                quantity = GetEventType(pqRes.EventType);
            }
            else
            {
                template = templateVoltageQualityDescription;
                // Harmonic and EN 50160 criteria are described as the voltage harmonic name
                // followed by the harmonic-number text.
                if (pqRes.QuantityInfo.QuantityType == QuantityType.VoltageHarmonic ||
                    pqRes.QuantityInfo.QuantityType == QuantityType.EN50160)
                {
                    quantity = GetQuantityType(QuantityType.VoltageHarmonic) + " " +
                                       GetHarmonicNumber(pqRes.QuantityInfo.HarmonicNumber);
                }
                else
                {
                    quantity = GetQuantityType(pqRes.QuantityInfo.QuantityType);
                }
                // The worst-case note is added only for single-harmonic criteria in
                // DisplayWorstCaseNoteBeforeTooltip mode, and only when the maximum relative error
                // is above 0.
                if (pqRes.QuantityInfo.IsSingleHarmonic)
                {
                    switch (harmonicNumberInfo)
                    {
                        case EN50160ToolTipHarmonicInfo.DisplayWorstCaseNoteBeforeTooltip:
                            if (analysis.MaxRelativeError > 0)
                            {
                                preDescription = GetString("TemplateVoltageQualityHarmonicWorstCase")
                                    .Replace("{HARMNO}", pqRes.QuantityInfo.HarmonicNumber.ToString()) + "\n";
                            }
                            break;
                    }
                }
            }
            // The argument order must match indices 0 to 9 set for the quality templates in
            // LoadTemplates.
            preDescription += Format(template, pqRes.PercentOfIntervalsToConsider, analysis.MaxNegativeError,
                analysis.MaxPositiveError, unit, pqRes.ReferenceValue,
                analysis.MaxRelativeError, minValue, maxValue,
                quantity, pass_fail);

            return preDescription;
        }

        public static string GetEn50160Tooltip(PQCriteriaResult analysis)
        {
            return GetEn50160Tooltip(analysis, EN50160ToolTipHarmonicInfo.DisplayWorstCaseNoteBeforeTooltip);
        }

        public static string ActualTimeRemaining { get { return Resources.ActualTimeRemaining + " "; } }

        public static string GetApproximateDuration(TimeSpan actualTimeRemaining)
        {
            // Picks the largest unit that is at least 1. Days and hours use fractional totals,
            // while minutes show whole minutes and seconds, so 90 s gives 1 minute 30 seconds.
            if (actualTimeRemaining.TotalDays >= 1)
            {
                return ActualTimeRemaining + Format(Resources.ApproxDurationDays, actualTimeRemaining.TotalDays);
            }
            if (actualTimeRemaining.TotalHours >= 1)
            {
                return ActualTimeRemaining + Format(Resources.ApproxDurationHours, actualTimeRemaining.TotalHours);
            }
            if (actualTimeRemaining.TotalMinutes >= 1)
            {
                return ActualTimeRemaining + Format(Resources.ApproxDurationMinutesSeconds, actualTimeRemaining.Minutes, actualTimeRemaining.Seconds);
            }
            if (actualTimeRemaining.TotalSeconds >= 1)
            {
                return ActualTimeRemaining + Format(Resources.ApproxDurationSeconds, actualTimeRemaining.TotalSeconds);
            }
            // Anything under one second, including zero and negative spans, gets the "less than a
            // second" text.
            return ActualTimeRemaining + Resources.ApproxDurationLessThanSecond;
        }

        public static string WelcomeText
        {
            get
            {
                string welcomeText = Resources.WelcomeFormBasicText
                    .Replace("{APPLICATION_FULLNAME}", ApplicationFullName);

                return welcomeText;
            }
        }

        public static string GetDuration(TimeSpan actualTimeRemaining, bool showMs)
        {
            // Zero shows NotAvailable. Components are chosen by their total, so 1 day and 5
            // minutes shows days 1, hours 0, minutes 5 and seconds 0.
            if (actualTimeRemaining.TotalSeconds == 0) return NotAvailable;
            StringBuilder sb = new StringBuilder();
            if (actualTimeRemaining.TotalDays >= 1)
            {
                sb.Append(Format(Resources.ExactDurationDays, actualTimeRemaining.Days));
                sb.Append(" ");
            }
            if (actualTimeRemaining.TotalHours >= 1)
            {
                sb.Append(Format(Resources.ExactDurationHours, actualTimeRemaining.Hours));
                sb.Append(" ");
            }
            if (actualTimeRemaining.TotalMinutes >= 1)
            {
                sb.Append(Format(Resources.ExactDurationMinutes, actualTimeRemaining.Minutes));
                sb.Append(" ");
            }
            if (actualTimeRemaining.TotalSeconds >= 1)
            {
                sb.Append(Format(Resources.ExactDurationSeconds, actualTimeRemaining.Seconds));
                sb.Append(" ");
            }
            // Milliseconds appear only when requested and non-zero. For example, 90.5 s gives
            // minutes 1, seconds 30 and milliseconds 500.
            if (showMs && actualTimeRemaining.Milliseconds >= 1)
            {
                sb.Append(Format(Resources.ExactDurationMilliseconds, actualTimeRemaining.Milliseconds));
            }
            return sb.ToString().Trim();
        }

        public static string GetDurationShort(TimeSpan time)
        {
            // Only non-zero parts are shown, plus zero fillers between shown neighbours. For
            // example, 2 min 300 ms shows 0 seconds between them, and 1 day 5 min shows 0 hours.
            bool displayMs = time.Milliseconds > 0;
            bool displayS = time.Seconds > 0;
            bool displayMin = time.Minutes > 0;
            bool displayHours = time.Hours > 0;
            bool displayDays = time.Days > 0;
            StringBuilder sb = new StringBuilder();
            if (displayDays)
            {
                sb.Append(Format(Resources.ExactDurationDays, time.Days));
                sb.Append(" ");
            }

            if (displayHours || (displayDays && displayMin))
            {
                sb.Append(Format(Resources.ExactDurationHours, time.Hours));
                sb.Append(" ");
            }

            if (displayMin || (displayS && displayHours))
            {
                sb.Append(Format(Resources.ExactDurationMinutes, time.Minutes));
                sb.Append(" ");
            }

            if (displayS || (displayMin && displayMs))
            {
                sb.Append(Format(Resources.ExactDurationSeconds, time.Seconds));
                sb.Append(" ");
            }

            if (displayMs)
            {
                // Milliseconds are formatted with the millisecond unit text and are not taken from
                // a resource template.
                sb.Append(Format("{0} {1}", time.Milliseconds, GetUnit(Unit.Seconds, UnitPrefix.Milli)));
            }
            return sb.ToString().Trim();
        }

        public static string GetDuration(TimeSpan actualTimeRemaining)
        {
            return GetDuration(actualTimeRemaining, true);
        }

        public static string GetValueWithUnit(double value, Unit unit)
        {
            if (unit != Unit.None)
            {
                // Two decimals with group separators, followed by a space and the unit text when
                // the unit is not None.
                return Format("{0:#,##0.00} {1}", value, GetUnit(unit));
            }

            return Format("{0:#,##0.00}", value);
        }

        public static string GetValueWithUnitScaled(double value, Unit unit)
        {
            // A value that needs no prefix is formatted unchanged. Otherwise it is multiplied by
            // the prefix ratio and shown with that prefix's unit text.
            UnitPrefixInfo prefix = new UnitPrefixInfo(value);
            if (prefix.UnitPrefix == UnitPrefix.None)
            {
                return GetValueWithUnit(value, unit);
            }
            return GetValueWithUnit(value * prefix.Ratio, new UnitInfo(unit, prefix.UnitPrefix));
        }

        public static string GetValueWithUnit(double value, UnitInfo unit)
        {
            if (unit.Unit != Unit.None)
            {
                return Format("{0:#,##0.00} {1}", value, GetUnit(unit));
            }

            return Format("{0:#,##0.00}", value);
        }

        public static string GetValue(ScalarValue scalar)
        {
            return GetValueWithUnit(scalar.Value, scalar.UnitInfo);
        }

        public static string ApplicationVendorWebPage
        {
            get { return VendorInfo.CompanyUrl; }
        }

        public static string GetWebSupportText(string siteName)
        {
            return Resources.WebSupportInfo.Replace("{SITE_NAME}", siteName);
        }

        #region Instrument provider errors
        public static LocalizedErrorInfo GetCommErrorInfo(Exception ex)
        {
            string desc, troub;

            // ArgumentOutOfRangeException already derives from ArgumentException. Subclasses such
            // as ObjectDisposedException, which derives from InvalidOperationException, land in
            // the port-open or access-denied branch.
            if (ex is System.IO.IOException || ex is ArgumentException ||
                ex is ArgumentOutOfRangeException)
            {
                desc = Resources.CommErrorPortNotFoundDescription;
                troub = Resources.CommErrorPortNotFoundTroubleshooting;
            }
            else
            {
                if (ex is InvalidOperationException || ex is UnauthorizedAccessException)
                {
                    desc = Resources.CommErrorPortOpenOrAccessDeniedDescription;
                    troub = Resources.CommErrorPortOpenOrAccessDeniedTroubleshooting;
                }
                else
                {
                    desc = Resources.CommErrorUnknownDescription;
                    troub = Resources.CommErrorUnknownTroubleshooting;
                }
            }

            // The exception message becomes the additional info of the returned error.
            return new LocalizedErrorInfo(desc, troub, ex.Message);
        }

        public static LocalizedErrorInfo CommErrorInstrumentProviderInitError
        {
            get { return new LocalizedErrorInfo(
                Resources.CommErrorInstrumentProviderInitErrorDescription,
                Resources.ErrorDetailsUnknown,
                Resources.CommErrorUnknownTroubleshooting); }
        }

        public static LocalizedErrorInfo CommErrorConnectionError
        {
            get
            {
                return new LocalizedErrorInfo(Resources.CommErrorConnectionErrorDescription,
                    Resources.ErrorDetailsUnknown, Resources.ParsingErrorUnknownTroubleshooting);
            }
        }

        public static string ErrorDetailsUnknown { get { return Resources.ErrorDetailsUnknown; } }

        public static string InstrumentBusyMessage
        {
            get { return Resources.ParsingErrorInstrumentBusyMessage; }
        }

        public static string InstrumentBusyTitle
        {
            get { return Resources.ParsingErrorInstrumentBusyDescription; }
        }

        public static string AdditionalInfo
        {
            get { return Resources.AdditionalInfo; }
        }

        public static string InstrumentDoesNotSupportOnlineViewMessage
        {
            get { return Resources.InstrumentDoesNotSupportOnlineViewMessage; }
        }

        public static string InstrumentDoesNotSupportOnlineViewTitle
        {
            get
            {
                return Resources.InstrumentDoesNotSupportOnlineViewTitle;
            }
        }

        public static LocalizedErrorInfo GetParserErrorInfo(string errorType, string additionalInfo, string instrumentFirmwareNumber)
        {
            string troub, desc;

            // Known error names map to fixed resource pairs. Several firmware-related errors fill
            // their troubleshooting text with the firmware number.
            switch (errorType)
            {
                case "Timeout":
                    desc = Resources.ParsingErrorTimeoutDescription;
                    troub = Resources.ParsingErrorTimeoutTroubleshooting.FormatWith(VendorInfo.AppNameShort);
                    break;

                case "PortBusy":
                case "ExpectedDataNotReceived":
                    desc = Resources.ParsingErrorPortBusyDescription;
                    troub = Resources.ParsingErrorPortBusyTroubleshooting;
                    break;

                case "InstrumentBusy":
                    desc = Resources.ParsingErrorInstrumentBusyDescription;
                    troub = Resources.ParsingErrorInstrumentBusyTroubleshooting;
                    break;

                case "InstrumentNotSupported":
                    desc = Resources.ParsingErrorInstrumentNotSupportedDescription;
                    troub = Format(Resources.ParsingErrorInstrumentNotSupportedDescription, instrumentFirmwareNumber);
                    break;

                case "LinkNotEstablished":
                    desc = Resources.ParsingErrorLinkNotEstablishedDescription;
                    troub = Resources.ParsingErrorLinkNotEstablishedTroubleshooting;
                    break;

                case "CrcFailed":
                    desc = Resources.ParsingErrorCrcFailedDescription;
                    troub = Resources.ParsingErrorCrcFailedTroubleshooting;
                    break;

                case "InstrumentEmpty":
                    desc = Resources.ParsingErrorInstrumentEmptyDescription;
                    troub = Resources.ParsingErrorInstrumentEmptyTroubleshooting;
                    break;

                case "InstrumentErr":
                    desc = Resources.ParsingErrorInstrumentErrDescription;
                    troub = Format(Resources.ParsingErrorInstrumentNotSupportedDescription, instrumentFirmwareNumber);
                    break;

                case "DeserializationFailed":
                    desc = Resources.ParsingErrorDeserializationFailedDescription;
                    troub = Format(Resources.ParsingErrorInstrumentNotSupportedDescription, instrumentFirmwareNumber);
                    break;

                case "InvalidDataLength":
                    desc = Resources.ParsingErrorInvalidDataLengthDescription;
                    troub = Format(Resources.ParsingErrorInstrumentNotSupportedDescription, instrumentFirmwareNumber);
                    break;
                case "UnsupportedRecordType":
                    desc = Resources.ParsingErrorUnsupportedRecordTypeDescription;
                    troub = Format(Resources.ParsingErrorInstrumentNotSupportedDescription, instrumentFirmwareNumber);
                    break;

                case "InstrumentDidNotStopOnRequest":
                    desc = Resources.ParsingErrorInstrumentDidNotStopOnRequestDescription;
                    troub = Resources.ParsingErrorInstrumentDidNotStopOnRequestTroubleshooting;
                    break;

                default:
                    // Unknown error names build their resource keys from the name. Keys that are
                    // missing or empty fall back to the unknown-error texts.
                    string resourceDescription = "ParsingError" + errorType + "Description";
                    string resourceTroubleshooting = "ParsingError" + errorType + "Troubleshooting";

                    desc = GetString(resourceDescription);
                    troub = GetString(resourceTroubleshooting);

                    if (string.IsNullOrEmpty(desc))
                    {
                        desc = Resources.ParsingErrorUnknownDescription;
                    }
                    if (string.IsNullOrEmpty(troub))
                    {
                        troub = Resources.ParsingErrorUnknownTroubleshooting;
                    }
                    break;
            }
            return new LocalizedErrorInfo(desc, troub, additionalInfo);
        }
        #endregion


        public static string GetPhaseTreeName(PhaseType phaseType, int phaseNumber)
        {
            return GetPhaseDescription(phaseType, phaseNumber);
        }

        internal static string GetPhaseTreeName(int phaseNumber)
        {
            return GetPhase(phaseNumber);
        }

        public static string CheckIfFileShouldBeSaved(string fileName)
        {

            // Null or empty names are shown as the new-document text.
            if (fileName == null || fileName == string.Empty)
                fileName = GetString("NewDocument");

            return Format(shouldFileBeSavedTemplate, fileName);
        }



        public static string GetEventPhase(EventType eventType, int phaseNo)
        {
            return GetEventType(eventType) + " " + GetPhase(phaseNo);
        }

        public static string GetEventPhaseShort(EventType eventType, int phaseNo)
        {
            string et = GetEventTypeShort(eventType);
            // Phase 0 or below shows only the short event type.
            return phaseNo > 0 ? et + " " + GetPhase(phaseNo) : et;
        }

        public static string GetEventPhaseShort(EventType eventType)
        {
            return GetEventTypeShort(eventType);
        }

        public static string GetTextNumberOfQuantitiesOutsideLimits(int numberOfQuantitiesOutsideLimits)
        {
            // Zero and negative counts both give the within-limits text.
            return numberOfQuantitiesOutsideLimits > 0
                ? Format(Resources.En50160QuantitiesOutsideLimits, numberOfQuantitiesOutsideLimits)
                : Resources.En50160QuantitiesWithinLimits;
        }

        public static string GetTextNumberOfHarmonicsOutsideLimits(int numberOfHarmonicsOutsideLimits)
        {
            return numberOfHarmonicsOutsideLimits > 0
                ? Format(Resources.En50160HarmonicsOutsideLimits, numberOfHarmonicsOutsideLimits)
                : Resources.En50160HarmonicsWithinLimits;
        }

        public static string GetEn50160PassedOrFailed(bool passed)
        {
            return Resources.En50160Summary + ": " + (passed ? GetString("En50160Passed") : GetString("En50160Failed"));
        }

        public static string XAxisHarmonics
        {
            get { return Resources.XAxisHarmonics; }
        }

        public static string XAxisWaveform
        {
            get { return Resources.XAxisWaveform; }
        }

        public static string XAxisTrend
        {
            get { return Resources.XAxisTrend; }
        }

        public static string XAxisEN50160
        {
            get { return Resources.XAxisEN50160; }
        }

        internal static string GetGroupName(string groupName)
        {
            return GetString("NodeGroup" + groupName);
        }

        public static string GetClampData(PQClampData clampData)
        {
            // A 5 A secondary uses the dedicated template with the unscaled primary. Any other
            // secondary scales the base primary to a unit prefix and also shows the multiplier.
            if (clampData.Secondary == 5)
            {
                return Format(templateClampSecondary5ADescription, GetClampType(clampData.ClampType),
                    clampData.BasePrimary,
                    clampData.SensitivityRangeInPercent);
            }
            else
            {
                UnitPrefixInfo prefix = new UnitPrefixInfo(clampData.BasePrimary);
                double baseAmps = clampData.BasePrimary * prefix.Ratio;
                UnitPrefix prefixAmps = prefix.UnitPrefix;
                return Format(templateClampDescription, GetClampType(clampData.ClampType),
                    clampData.PrimaryMultiplier, baseAmps,
                    GetUnit(Unit.Amps, prefixAmps),
                    clampData.SensitivityRangeInPercent);
            }
        }

        private static string GetClampType(ClampType clampType)
        {
            return GetString("ClampType" + EnumHelper<ClampType>.ToString(clampType));
        }

        public static string GetVectorAbsAndAngle(double absolute, double angle, UnitInfo unit)
        {
            // Converts radians to degrees with one decimal. For example, π/2 gives " (90.0°)".
            return GetValueWithUnit(absolute, unit) + Format(" ({0:0.0}°)", angle * 180 / Math.PI);
        }

        public static string GetConnectionType(Connections.ConnectionType connectionType)
        {
            return GetString("ConnectionType" + EnumHelper<Connections.ConnectionType>.ToString(connectionType));
        }

        public static string GetRangeError(PQCriteriaResult en50160)
        {
            // Event criteria show only the largest error.
            if (en50160.QuantityInfo.QuantityType == QuantityType.Events)
                return GetMaximumErrorOnly(en50160);

            double mre = en50160.MaxRelativeError;
            if (double.IsNaN(mre) || double.IsInfinity(mre))
                return EmptyRmsTableEntry;

            // Errors are offsets from the reference. For example, reference 230 with errors -12
            // and +8 gives "218 … 238" with units.
            double maxError = en50160.MaxPositiveError + en50160.PQCriteria.ReferenceValue;
            double minError = en50160.MaxNegativeError + en50160.PQCriteria.ReferenceValue;
            string minErrStr, maxErrStr;
            if (en50160.QuantityInfo.QuantityType != QuantityType.Events)
            {
                minErrStr = GetValueWithUnit(minError, en50160.UnitInfo);
                maxErrStr = GetValueWithUnit(maxError, en50160.UnitInfo);
            }
            else
            {
                minErrStr = minError.ToString("0");
                maxErrStr = maxError.ToString("0");
            }

            string rangeErr = minErrStr + " ... " + maxErrStr;

            return rangeErr;
        }

        public static string GetMaximumErrorOnly(PQCriteriaResult en50160)
        {
            double mre = en50160.MaxRelativeError;
            if (double.IsNaN(mre) || double.IsInfinity(mre))
                return EmptyRmsTableEntry;

            // Keeps whichever error has the larger magnitude, sign included. For example, +3 and
            // -5 give -5.
            double maxError = en50160.MaxPositiveError;
            if (Math.Abs(en50160.MaxNegativeError) > maxError)
                maxError = en50160.MaxNegativeError;

            if (en50160.QuantityInfo.QuantityType != QuantityType.Events)
            {
                return GetValueWithUnit(maxError, en50160.UnitInfo);
            }

            // Event results are shown as whole numbers without a unit.
            return maxError.ToString("0");
        }

        public static string GetEventThreshold(EventType eventType)
        {
            return GetString("RecordProperties" + EnumHelper<EventType>.ToString(eventType) + "Threshold");
        }

        public static string GetChartTooltip(MultipleIntervals sameAxisMultipleIntervals, TimeMeasurement timeData, int point)
        {
            return GetChartTooltip(sameAxisMultipleIntervals, timeData, point, true);
        }

        public static string GetHarmonicChartTooltip(MultipleIntervals sameAxisMultipleIntervals, System.Collections.IList timeData, int point)
        {
            bool multiline = true;
            ValueMeasurement actualMeasurement = sameAxisMultipleIntervals.GetAnyInterval();
            StringBuilder tooltipSb = new StringBuilder();
            tooltipSb.AppendLine(
                Format(chartToolTipQuantityTemplate,
                actualMeasurement.SiteName,
                actualMeasurement.RecordName,
                GetSymbolPhase(actualMeasurement),
                GetPhaseDescription(actualMeasurement),
                GetQuantityType(actualMeasurement)));

            int harmNo = 0;
            // A numeric axis label is shown as a harmonic number. Any other label is copied as it
            // is.
            if (int.TryParse(timeData[point].ToString(), out harmNo))
                tooltipSb.AppendLine(Format(templateHarmonicNumber, harmNo));
            else
                tooltipSb.AppendLine(timeData[point].ToString());

            List<ValueMeasurement> intervals = sameAxisMultipleIntervals.GetAllIntervals();

            // One formatter, built from the group's MinValue and MaxValue, formats the value at
            // the pointed index.
            var rangeBasedFloatingPoint = new RangeBasedFloatingPoint(sameAxisMultipleIntervals.MinValue, sameAxisMultipleIntervals.MaxValue);

            double value = actualMeasurement.AsSafeArray[point];
            tooltipSb.Append(Format(chartToolTipIntervalTypeTemplate, Format(GetIntervalTypeLong(actualMeasurement.IntervalType), actualMeasurement.QuantityInfo.HarmonicNumber),
                                rangeBasedFloatingPoint.GetTableFormattedString(value),
                                GetUnit(actualMeasurement.UnitInfo)));

            if (multiline)
            {
                tooltipSb.AppendLine();
            }
            else
            {
                tooltipSb.Append(" / ");
            }
            if (!multiline)
            {
                if (intervals.Count > 0)
                    tooltipSb.AppendLine();
            }

            return tooltipSb.ToString();
        }

        public static string GetChartTooltip(MultipleIntervals sameAxisMultipleIntervals, TimeMeasurement timeData, int point, bool multiline)
        {
            ValueMeasurement actualMeasurement = sameAxisMultipleIntervals.GetAnyInterval();
            StringBuilder tooltipSb = new StringBuilder();
            tooltipSb.AppendLine(
                Format(chartToolTipQuantityTemplate,
                actualMeasurement.SiteName,
                actualMeasurement.RecordName,
                GetSymbolPhase(actualMeasurement),
                GetPhaseDescription(actualMeasurement),
                GetQuantityType(actualMeasurement)));
            // Adds one time line, then one line per interval type in the group, all at the same
            // point index.
            tooltipSb.AppendLine(GetChartToolTipTimeInterval(timeData, point));
            List<ValueMeasurement> intervals = sameAxisMultipleIntervals.GetAllIntervals();

            FloatingPointFormatter rangeBasedFloatingPoint = new RangeBasedFloatingPoint(sameAxisMultipleIntervals.MinValue, sameAxisMultipleIntervals.MaxValue);

            foreach (ValueMeasurement m in intervals)
            {
                double value = m.AsSafeArray[point];
                // The interval type's long name is itself formatted with the harmonic number
                // before it is placed at index 0.
                tooltipSb.Append(Format(chartToolTipIntervalTypeTemplate, Format(GetIntervalTypeLong(m.IntervalType), actualMeasurement.QuantityInfo.HarmonicNumber),
                                rangeBasedFloatingPoint.GetTableFormattedString(value),
                                GetUnit(m.UnitInfo)));
                // Multiline mode ends each interval with a newline. Otherwise entries are joined
                // by " / " and one newline is added at the end.
                if (multiline)
                {
                    tooltipSb.AppendLine();
                }
                else
                {
                    tooltipSb.Append(" / ");
                }
            }
            if (!multiline)
            {
                if (intervals.Count > 0)
                    tooltipSb.AppendLine();
            }

            return tooltipSb.ToString();
        }

        public static string GetChartTooltip(ValueMeasurement singleMeasurement, TimeMeasurement timeData, int point)
        {
            // The formatter is based on the measurement's own minimum and maximum.
            FloatingPointFormatter rangeBasedFloatingPoint = new RangeBasedFloatingPoint(singleMeasurement.Min, singleMeasurement.Max);
            StringBuilder tooltipSb = new StringBuilder();
            tooltipSb.AppendLine(
                Format(chartToolTipWfQuantityTemplate,
                GetSymbolPhase(singleMeasurement),
                rangeBasedFloatingPoint.GetTableFormattedString(singleMeasurement.DefaultData[point]),
                GetUnit(singleMeasurement)));
            tooltipSb.AppendLine(GetChartToolTipTimeInterval(timeData, point));

            return tooltipSb.ToString();
        }

        public static string GetInrushTooltip(MultipleIntervals sameAxisMultipleIntervals, DateTime[] time, int point, DateTime inrushTriggerPoint, double intervalDurationMs)
        {
            ValueMeasurement actualMeasurement = sameAxisMultipleIntervals.GetAnyInterval();
            StringBuilder tooltipSb = new StringBuilder();
            tooltipSb.AppendLine(
                Format(chartToolTipQuantityTemplate,
                actualMeasurement.SiteName,
                actualMeasurement.RecordName,
                GetSymbolPhase(actualMeasurement),
                GetPhaseDescription(actualMeasurement),
                GetQuantityType(actualMeasurement)));
            // Offset from the inrush trigger in milliseconds. For example, 25 ms after the trigger
            // gives 25, shown with a "+" sign.
            double offsetMs = (time[point] - inrushTriggerPoint).TotalMilliseconds;
            tooltipSb.AppendLine(
                GetWaveformTimeOffset(GetLongDateTimeWithMs(time[point]),
                    offsetMs, GetUnit(new UnitInfo(Unit.Seconds, UnitPrefix.Milli))));
            double v = actualMeasurement.DefaultData[point];
            tooltipSb.AppendLine(Format(Resources.TooltipValue, GetValueWithUnit(v, actualMeasurement.UnitInfo)));
            return tooltipSb.ToString();
        }

        public static string GetChartToolTipTimeInterval(TimeMeasurement pqXAxisData, int point)
        {
            // Fraction-displaying axes show time offsets. Otherwise the absolute time is shown,
            // and without any time array only the point index is shown.
            if (pqXAxisData.ShouldDisplayFractions)
            {
                return GetChartToolTipTimeOffset(pqXAxisData, point);
            }

            if (pqXAxisData.AsSafeArray != null)
            {
                DateTime[] timeArray = pqXAxisData.AsSafeArray;
                // Points past the end are clamped to the last element.
                if (point >= timeArray.Length) point = timeArray.Length - 1;
                return Format(chartToolTipTimeTemplate, timeArray[point], GetUnit(pqXAxisData.UnitInfo), point);
            }
            return "X = " + point.ToString();
        }

        public static string GetChartToolTipTimeOffset(TimeMeasurement pqXAxisData, int point)
        {
            double[] offsetTimeDifference = pqXAxisData.AsIntervalsInMilliseconds;
            // Clamps the point just as the absolute-time path does and passes an empty sign.
            if (point >= offsetTimeDifference.Length) point = offsetTimeDifference.Length - 1;
            return Format(chartToolTipTimeWaveformTemplate,
                pqXAxisData.AsSafeArray[point],
                offsetTimeDifference[point],
                GetUnit(Unit.Seconds, UnitPrefix.Milli), "");
        }

        private static string GetWaveformTimeOffset(string time, double offsetMs, string unit)
        {
            // Non-negative offsets get "+" at the sign index, while negative numbers carry their
            // own minus sign.
            string unusedPlus = offsetMs >= 0 ? "+" : "";
            return Format(chartToolTipTimeWaveformTemplate, time, offsetMs, unit, unusedPlus);
        }

        internal static Bitmap GetSmallIconByQuantity(DataNode node, QuantityType quantityType)
        {
            return GetSmallIconIpByQuantity(quantityType);
        }

        public static string ExportTableMeasurements
        {
            get
            {
                return Resources.ExportTableMeasurements;
            }
        }

        public static string ExportTableEvents
        {
            get
            {
                return Resources.ExportTableEvents;
            }
        }

        public static string ExportTableAlarms
        {
            get
            {
                return Resources.ExportTableAlarms;
            }
        }

        public static string GetHiddenNodesWarning(List<IDataNodeView> hiddenNodes, IntervalType intervalType)
        {
            // No hidden nodes gives null. Up to three names are listed. More than three leave
            // their trailing ", " and get the "etc." text appended.
            if (hiddenNodes.Count == 0)
                return null;
            int numberToDisplay = hiddenNodes.Count;
            bool displayEtc = false;
            if (numberToDisplay > 3)
            {
                numberToDisplay = 3;
                displayEtc = true;
            }
            StringBuilder hiddenList = new StringBuilder();
            for (int i = 0; i < numberToDisplay; i++)
            {
                hiddenList.Append(hiddenNodes[i].Text);
                hiddenList.Append(", ");
            }
            if (displayEtc)
            {
                hiddenList.Append(Resources.Etc);
            }
            else
            {
                if (hiddenList.Length > 2) hiddenList.Length -= 2;
            }
            return Format(Resources.HiddenNodesWarning, hiddenList.ToString());
        }

        public static string GetInrushTime(DateTime time)
        {
            // Uses the two-row millisecond pattern, so date and time appear on separate lines.
            return time.ToString(longDateTimeWithMsTwoRows);
        }

        public static string GetUndoText(string commandText)
        {
            return Format(undoTemplate, commandText);
        }

        public static string GetRedoText(string commandText)
        {
            return Format(redoTemplate, commandText);
        }

        public static string GetReportName(int reportNumber)
        {
            // For example, report 3 gives the tab name followed by " (3)".
            return GetString("ReportTabName") + Format(" ({0})", reportNumber);
        }

        public static string GetReportFigureCaptionTemplate(string caption)
        {
            return templateReportFigureCaption + caption;
        }

        public static string GetReportTableCaptionTemplate(string caption)
        {
            return templateReportTableCaption + caption;
        }

        public static string GetReportAutomaticallyGenerated()
        {
            // Produces the application name and full version, plus the current local time.
            return Format(Resources.TemplateReportAutoGenerated, GetApplicationNameAndFullVersion(), DateTime.Now);
        }

        public static string GetEventDescription(PQEvent pqEvent)
        {
            LocalizedPQEvent localizedPqEvent = new LocalizedPQEvent(pqEvent);
            string startTime = GetLongDateTimeWithMs(localizedPqEvent.StartTime);
            string endTime = GetLongDateTimeWithMs(localizedPqEvent.EndTime);
            string duration = "";
            // An end at the Unix minimum or either extreme, or a start at either extreme, makes
            // the duration "Unspecified".
            if (localizedPqEvent.EndTime == UnixTime.MinUnixDateTime ||
                localizedPqEvent.EndTime == DateTime.MinValue ||
                localizedPqEvent.EndTime == DateTime.MaxValue ||
                localizedPqEvent.StartTime == DateTime.MinValue ||
                localizedPqEvent.StartTime == DateTime.MaxValue)
            {
                duration = Resources.Unspecified;
            }
            else
            {
                duration = GetDuration(localizedPqEvent.Duration);
            }

            return Format(templateEventDescription, localizedPqEvent.Phase, localizedPqEvent.EventType, startTime, endTime, duration,
                          GetValueWithUnit(pqEvent.RecordedValue, new UnitInfo(pqEvent.Unit, pqEvent.UnitPrefix)));
        }

        public static string GetMultipleEventDescription(PQEvent[] events)
        {
            // None gives an empty string and one gives the full description. More give a count
            // line and at most five brief lines, plus "..." when some are left out.
            if (events.Length == 0) return "";
            if (events.Length == 1) return GetEventDescription(events[0]);

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(GetString("NumberOfEvents"), events.Length);
            stringBuilder.AppendLine();
            int count = events.Length;
            if (count > 5) count = 5;
            for (int i = 0; i < count; i++)
            {
                PQEvent pqEvent = events[i];
                stringBuilder.AppendFormat(GetString("QuickEventInfo"), GetPhase((int)pqEvent.PhaseNo), GetEventType(pqEvent.Type),
                    GetLongDateTimeWithMs(pqEvent.StartTime));
                stringBuilder.AppendLine();
            }

            if (count < events.Length)
                stringBuilder.AppendLine("...");
            return stringBuilder.ToString();
        }

        public static string GetInstrumentModelVersion(PQInstrument pqInstDef)
        {
            return GetFriendlyInstrumentName(pqInstDef) + " v" + pqInstDef.FirmwareVersionExtended;
        }

        public static string GetAndFormat(string resource, params object[] parameters)
        {
            string template = GetString(resource);
            try
            {
                // A template whose indices outnumber the arguments throws FormatException. It is
                // logged, and the raw template is returned with a marker in front.
                return Format(template, parameters);
            }
            catch (Exception ex)
            {
                Log.WriteException(typeof(Localization), ex);
                return "(format_error)" + template;
            }
        }

        public static string GetSocketConnectionStatusTitle(bool connected)
        {
            return GetString("Socket" + (connected ? "Active" : "Standby"));
        }

        public static string GetInstrumentHwFw(PQInstrument pqInst)
        {
            string resource = "InstrumentHardwareFirmware";
            return GetAndFormat(resource, pqInst.HardwareVersionExtended, pqInst.FirmwareVersionExtended);
        }

        public static string GetDurationSnapshot(double lengthInMs, double numberOfSamples)
        {
            // The length is formatted in milliseconds with two decimals, and the sample count
            // fills index 1.
            return Format(templateSnapshotDuration,
                GetValueWithUnit(lengthInMs, new UnitInfo(Unit.Seconds, UnitPrefix.Milli)), numberOfSamples);
        }

        public static string GetDurationLogging(TimeSpan duration, ulong numberOfIntervals, TimeSpan singleIntervalDuration)
        {
            // Both durations go through GetDuration, so zero spans show NotAvailable.
            return Format(templateLoggingDuration, GetDuration(duration), numberOfIntervals,
                GetDuration(singleIntervalDuration));
        }

        internal static string GetCommaSeparatedQuantities(IEnumerable<QuantityInfo> list)
        {
            // Materializes the sequence only if it is not already a list. An empty input gives
            // NotAvailable; otherwise a copy is sorted by phase and the symbol-phase texts are
            // joined with commas.
            var enumerable = list as IList<QuantityInfo> ?? list.ToArray();
            if (enumerable.Count() == 0) return Resources.NotAvailable;

            List<QuantityInfo> quantities = new List<QuantityInfo>(enumerable);
            quantities.Sort(CompareByPhase.Comparer);
            return string.Join(", ", quantities.ConvertAll(Localization.GetSymbolPhase).ToArray());
        }

        public static string GetTriggerDirection(TriggerDirection triggerDirection)
        {
            return GetString("InrushTriggerDirection" + EnumHelper<TriggerDirection>.ToString(triggerDirection));
        }

        public static string GetTriggerLevel(double level)
        {
            return GetValueWithUnit(level, Unit.Percent);
        }

        public static string GetTriggerLevel(double level, QuantityType quantityType)
        {
            // Fills the percent-of-nominal template with the level and the quantity type name.
            return Format(percentOfNominal, level, GetQuantityType(quantityType));
        }

        public static string GetInstrumentIsConnected(PQInstrument pqInstDef)
        {
            string instr = GetFriendlyInstrumentName(pqInstDef);
            // The firmware version is appended only when present, and a marker is added for builds
            // that are not official.
            if (!string.IsNullOrEmpty(pqInstDef.FirmwareVersionExtended))
            {
                instr += " v" + pqInstDef.FirmwareVersionExtended;
            }
            if (pqInstDef.IsUnofficialBuild)
            {
                instr += " (UNOFFICIAL BUILD!)";
            }
            return Format(Resources.InstrumentIsConnected, instr);
        }

        public static string GetDownloadedBytes(string downloaded, string total, float progress)
        {
            return Format(Resources.TemplateDownloadedBytes,
                downloaded, total, progress);
        }

        public static string GetDownloadSpeed(string speed)
        {
            return Format(Resources.TemplateDownloadSpeed, speed, GetUnit(Unit.Seconds));
        }

        public static string GetServerResponse(string resultType)
        {
            return GetString("ServerStatus" + resultType);
        }

        public static string MyDocs
        {
            get { return Resources.MyDocs; }
        }

        public static Image GetSmallRecordTypeIcon(PQRecordProperties pQRecordProperties)
        {
            return GetSmallNodeIcon(GetDataNodeType(pQRecordProperties));
        }

        public static DataNodeType GetDataNodeType(PQRecordProperties pQRecordProperties)
        {
            // Maps main and sub type to a tree node type. Inrush IP records and fast or transient
            // waveforms get their own node types, and anything unlisted becomes RecordGeneral.
            switch (pQRecordProperties.MainType)
            {
                case RecordMainType.IP:
                    if (pQRecordProperties.SubType == RecordSubType.Inrush)
                        return DataNodeType.RecordInrush;
                    return DataNodeType.RecordIp;
                case RecordMainType.PowerQualityEN50160:
                case RecordMainType.PowerQualityGOST:
                    return DataNodeType.RecordVoltageQuality;
                case RecordMainType.WaveformSnapshot:
                    if (pQRecordProperties.IsRecordFastWaveform)
                        return DataNodeType.RecordLongWaveform;
                    if (pQRecordProperties.IsRecordTransient)
                        return DataNodeType.RecordTransient;
                    return DataNodeType.RecordWaveform;
                case RecordMainType.VoltageEventTable:
                    return DataNodeType.RecordEventTable;
                case RecordMainType.AlarmTable:
                    return DataNodeType.RecordAlarmTable;
                default:
                    return DataNodeType.RecordGeneral;
            }
        }

        public static string GetHarmonicRangeType(HarmonicRangeType range)
        {
            return GetString("HarmonicRangeType" + EnumHelper<HarmonicRangeType>.ToString(range));
        }

        internal static string PartialRecordName(string p)
        {
            return p + " " + GetString("TrimmedRecord");
        }

        public static string GetUpdaterDownloadStatus(double downloaded, double total, string units, double speed)
        {
            return Format(templateUpdaterDownloadStatus,
                downloaded, total, units, speed);
        }

        public static string GetProxyType(ProxyType proxyType)
        {
            // The key uses the enum's own ToString rather than EnumHelper.
            return GetString("ProxyType" + proxyType);
        }

        public static string ErrorFollowing { get { return errorFollowing; } }

        internal static string GetTriggerSource(TriggerSource triggerSource)
        {
            // Lists each set trigger-source flag through GetSingleTriggerSource, separated by
            // commas.
            return GetLocalizedEnumList(triggerSource, GetSingleTriggerSource);
        }

        private static string GetSingleTriggerSource(TriggerSource triggerSource)
        {
            return GetString("TriggerSource" + EnumHelper<TriggerSource>.ToString(triggerSource));
        }

        public static string GetImageFileDialogFiltersExtensions()
        {
            return string.Format("{0}|*.bmp|{1}|*.jpg|{2}|*.gif|{3}*",
                GetString("BitmapFiles"), GetString("JpegFiles"), GetString("GifFiles"), AllFilesExtensionFilters);
        }

        public static string GetProtocolName(string p)
        {
            return GetString("RemConfProtocol" + p);
        }

        public static string GetMarkerText(PQRecordProperties recProps)
        {
            // All three markers use the inrush trigger time. Inrush sub type wins over transient,
            // and anything else gets the trigger marker.
            DateTime inrushTriggerTime = recProps.InrushTriggerTime;
            if (recProps.SubType == RecordSubType.Inrush)
                return GetInrushStartMarkerText(inrushTriggerTime);
            if (recProps.IsRecordTransient)
                return GetTransientMarkerText(inrushTriggerTime);
            return GetWfTriggerMarkerText(inrushTriggerTime);
        }

        internal static string GetVSTransientDuration(double angle, int count)
        {
            // For example, count 4 and angle 90 give "4 x 90°".
            return Format("{0} x {1}°", count, angle);
        }

        public static string DescribePhaseWiring(PhaseWiring phaseWiring)
        {
            // The key uses the enum's own ToString rather than EnumHelper.
            return GetString("DescribePhaseWiring" + phaseWiring);
        }

        public static string GetPQStandard(PQStandard pqStandard)
        {
            return GetString("PQStandard" + EnumHelper<PQStandard>.ToString(pqStandard));
        }
    }
}

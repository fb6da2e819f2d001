// Stand-in for namespaces of the Stimulsoft Reports libraries that the program imports but uses
// no type of; each only needs to exist.

namespace Stimulsoft.Base
{
    /// <summary>Gives the Stimulsoft.Base namespace a type so that it can be imported.</summary>
    public static class StiBaseNamespace { }
}

namespace Stimulsoft.Base.Design
{
    /// <summary>Gives the Stimulsoft.Base.Design namespace a type so that it can be imported.</summary>
    public static class StiDesignNamespace { }
}

namespace Stimulsoft.Base.Drawing
{
    /// <summary>Gives the Stimulsoft.Base.Drawing namespace a type so that it can be imported.</summary>
    public static class StiDrawingNamespace { }
}

namespace Stimulsoft.Base.Localization
{
    /// <summary>Gives the Stimulsoft.Base.Localization namespace a type so that it can be imported.</summary>
    public static class StiLocalizationNamespace { }
}

namespace Stimulsoft.Base.Serializing
{
    /// <summary>Gives the Stimulsoft.Base.Serializing namespace a type so that it can be imported.</summary>
    public static class StiSerializingNamespace { }
}

namespace Stimulsoft.Report.Chart
{
    /// <summary>Gives the Stimulsoft.Report.Chart namespace a type so that it can be imported.</summary>
    public static class StiChartNamespace { }
}

namespace Stimulsoft.Report.Components
{
    /// <summary>Gives the Stimulsoft.Report.Components namespace a type so that it can be imported.</summary>
    public static class StiComponentsNamespace { }
}

namespace Stimulsoft.Report.Components.Table
{
    /// <summary>Gives the Stimulsoft.Report.Components.Table namespace a type so that it can be imported.</summary>
    public static class StiTableNamespace { }
}

namespace Stimulsoft.Report.Painters
{
    /// <summary>Gives the Stimulsoft.Report.Painters namespace a type so that it can be imported.</summary>
    public static class StiPaintersNamespace { }
}

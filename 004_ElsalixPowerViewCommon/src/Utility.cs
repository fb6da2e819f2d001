using System;
using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Small helpers shared by the whole program.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets how many units of the given <see cref="GraphicsUnit"/> make one inch; Display,
        /// World and Pixel count as 1/100 inch.
        /// </summary>
        public static float GetGraphicsUnitScale(GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Inch:
                    return 1f;
                case GraphicsUnit.Point:
                    return 72f;
                case GraphicsUnit.Document:
                    return 300f;
                case GraphicsUnit.Millimeter:
                    return 25.4f;
                default:
                    return 100f;
            }
        }
    }
}

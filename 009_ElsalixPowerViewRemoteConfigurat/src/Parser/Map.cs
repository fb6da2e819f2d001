/*
 * Starting points for ParserRule mappings: Field names a property and returns a MapFieldInfo to
 * refine further, Spare fills a slot with fixed text, and Custom wraps two delegates.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public static class Map
    {
        public static MapFieldInfo Field(string propertyName)
        {
            return new MapFieldInfo(propertyName);
        }

        public static IParserMapping Spare(string defaultValue)
        {
            return new SpareMapFieldInfo(defaultValue);
        }

        public static IParserMapping Custom<T>(Func<T, string> getString, Action<string, T> updateObject)
        {
            return new CustomMapFieldInfo<T>(getString, updateObject);
        }
    }
}

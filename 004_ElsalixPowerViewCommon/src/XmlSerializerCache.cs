/*
 * Builds one XmlSerializer per type on first request and returns that same instance for every
 * later request of the type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Keeps one <see cref="XmlSerializer"/> per type, since building one is costly.
    /// </summary>
    public static class XmlSerializerCache
    {
        private static readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

        public static XmlSerializer GetInstance(Type type)
        {
            // Lookup and add share one lock, so concurrent first requests for a type build one
            // serializer and Add never meets a duplicate key.
            lock (_serializers)
            {
                XmlSerializer serializer;
                if (!_serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    _serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }
}

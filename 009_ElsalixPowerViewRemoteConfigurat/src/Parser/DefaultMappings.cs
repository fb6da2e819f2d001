/*
 * Looks up a string converter for a property type in a table that is built once, when the class is
 * first used. Strings pass through unchanged. Each listed numeric type formats with
 * Convert.ToString and parses with its own Parse. Both follow the current culture, so a double
 * such as 1.5 may read or write as "1,5" under some cultures. MapFieldInfo falls back to this
 * table when no specialised mapping was chosen.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    internal class DefaultMappings
    {
        /// <summary>
        /// Keys are exact types, so a nullable int, an enum, a bool or an sbyte has no entry.
        /// </summary>
        private static readonly Dictionary<Type, IFieldConverter> _dict = CreateDict();
    
        private static Dictionary<Type, IFieldConverter> CreateDict()
        {
            return new Dictionary<Type, IFieldConverter>
            {
                {
                    typeof(string),
                    new FieldConverter<string>(NullTransform, NullTransform)
                },
                {
                    typeof(byte), 
                    new FieldConverter<byte>(Convert.ToString, byte.Parse)
                },
                {
                    typeof(short), 
                    new FieldConverter<short>(Convert.ToString, short.Parse)
                },
                {
                    typeof(int), 
                    new FieldConverter<int>(Convert.ToString, int.Parse)
                },
                {
                    typeof(long), 
                    new FieldConverter<long>(Convert.ToString, long.Parse)
                },
                {
                    typeof(ushort), 
                    new FieldConverter<ushort>(Convert.ToString, ushort.Parse)
                },
                {
                    typeof(uint), 
                    new FieldConverter<uint>(Convert.ToString, uint.Parse)
                },
                {
                    typeof(ulong), 
                    new FieldConverter<ulong>(Convert.ToString, ulong.Parse)
                },
                {
                    typeof(float),
                    new FieldConverter<float>(Convert.ToString, float.Parse)
                },
                {
                    typeof(double),
                    new FieldConverter<double>(Convert.ToString, double.Parse)
                },
                {
                    typeof(decimal),
                    new FieldConverter<decimal>(Convert.ToString, decimal.Parse)
                }
            };
        }

        /// <summary>
        /// Identity function used for both directions of the string entry.
        /// </summary>
        private static string NullTransform(string s)
        {
            return s;
        }

        /// <summary>
        /// Returns the converter for an exact type match. Any type missing from the table throws
        /// InvalidOperationException with the type name in the message.
        /// </summary>
        public static IFieldConverter Get(Type type)
        {
            IFieldConverter converter = null;
            if (!_dict.TryGetValue(type, out converter))
            {
                throw new InvalidOperationException("No default mapper for type " + type.Name);
            }
            
            return converter;
        }
    }
}

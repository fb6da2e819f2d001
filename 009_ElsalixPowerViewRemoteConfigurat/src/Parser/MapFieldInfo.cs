/*
 * Base mapping that ties one placeholder token to one named property of the parsed object. Reading
 * fetches the value through a property accessor and formats it with a converter. Writing parses
 * the string and stores the result through the same accessor. Fluent methods such as Hex, Flags,
 * Distinct or Project wrap this instance in a subclass that copies only the property name and
 * overrides the conversion.
 */
using System;
using System.Reflection;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
	public partial class MapFieldInfo : IParserMapping
	{
		private readonly string _prop;
		/// <summary>
		/// Cached on first use for whichever object type comes first and never refreshed, so one
		/// instance should serve a single object type.
		/// </summary>
		private IPropertyAccessor _accessor;
		/// <summary>
		/// Shared by both lookups below, so whichever runs first decides the converter for every
		/// later call.
		/// </summary>
		private IFieldConverter _converter;
		
		public FixedPointMap FixedPoint(int decimalPlaces)
		{
            return new FixedPointMap(this, decimalPlaces);
		}
		
		public FlagsMapPartial Flags(params uint[] source)
		{
		    return new FlagsMapPartial(this, source);
		}

		public MapFieldInfo Using<T>(ParserRule<T> subRule)
		    where T : new()
		{
		    return new SubRuleMap<T>(this, subRule);
		}
		
		public MapFieldInfo Bool()
		{
		    return Bool("0", "1");
		}
		
		/// <summary>
		/// For example, Bool("N", "Y") reads "Y" as true and writes false as "N".
		/// </summary>
		public MapFieldInfo Bool(string falseValue, string trueValue)
		{
		    return Distinct(falseValue, trueValue).To(false, true);
		}
		
		#region IParserMapping

	    public string PropertyName { get { return _prop; } }

	    public MapFieldInfo(string prop)
		{
			_prop = prop;
		}
		
		private IPropertyAccessor GetAccessor(Type objectType)
		{
            if (_accessor == null)
            {
                _accessor = PropertyAccessorCache.GetAccessor(objectType, _prop);
            }
            
            return _accessor;
		}

        private IFieldConverter GetConverterFromObject(Type objectType)
        {
            if (_converter == null)
            {
                // Uses the declared property type, so parsing works even before any value has been
                // read.
                Type type = objectType.GetProperty(_prop).PropertyType;
                _converter = GetConverterFromProperty(type);
            }
        
            return _converter;
        }

        private IFieldConverter GetConverterFromProperty(Type propertyType)
        {
            if (_converter == null)
            {
                _converter = DefaultMappings.Get(propertyType); 
            }

            return _converter;
        }
		
		protected virtual string PropToString(object property)
		{
		    // Null values format as an empty string; otherwise the value's runtime type picks the
		    // converter.
		    return property == null ? "" : GetConverterFromProperty(property.GetType()).ToString(property);
		}
		
		protected virtual object StringToProp(object obj, string str)
		{
		    return GetConverterFromObject(obj.GetType()).FromString(str);
		}

        public virtual string GetProperty(object obj)
        {
            return PropToString(GetAccessor(obj.GetType()).Get(obj));
        }

        public virtual void SetProperty(object obj, string value)
        {
            GetAccessor(obj.GetType()).Set(obj, StringToProp(obj, value));
        }
		
		#endregion

		public DistinctMapPartial Distinct(params string[] source)
		{
		    return new DistinctMapPartial(this, source);
		}

		public HexMap<int> Hex()
		{
		    return new HexMap<int>(this);
		}

		public HexMap<T> Hex<T>()
		{
		    return new HexMap<T>(this);
		}
		
		public ProjectMap<T> Project<T>(Func<T, string> toString, Func<string, T> fromString)
		{
		    return new ProjectMap<T>(this, toString, fromString);
		}
		
		public ProjectMap Project(Func<object, string> toString, Func<string, object> fromString)
		{
		    return Project(new FieldConverter(toString, fromString));
		}
		
		public ProjectMap Project(IFieldConverter converter)
		{
		    return new ProjectMap(this, converter);
		}
	}
}

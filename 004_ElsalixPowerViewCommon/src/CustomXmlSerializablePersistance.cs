using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Globalization;
using System.Collections;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Marks a field to be serialized as an Xml attribute instead of an element.
    /// </summary>
    public class SerializeAsAttributeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks an immutable field for serialization under the given Xml element name.
    /// </summary>
    public class SerializeImmutableAsAttribute : Attribute
    {
        /// <summary>
        /// Used both as the element name and as the attribute name when the field also carries
        /// SerializeAsAttributeAttribute.
        /// </summary>
        private readonly string _elementName;

        /// <summary>
        /// The name of the Xml element.
        /// </summary>
        public string ElementName { get { return _elementName; } }

        public SerializeImmutableAsAttribute(string xmlElementName)
        {
            _elementName = xmlElementName;
        }
    }

    /// <summary>
    /// Marks a field as optional; it is not written when it has the given default value.
    /// </summary>
    public class OptionalFieldByDefaultValueAttribute : Attribute
    {
        /// <summary>
        /// Held as a string and compared against the field's string form on write, or against the
        /// value itself for class-typed fields.
        /// </summary>
        private readonly string defaultValue;

        /// <summary>
        /// The default value of the field.
        /// </summary>
        public string DefaultValue { get { return defaultValue; } }

        public OptionalFieldByDefaultValueAttribute(string defaultValue)
        {
            this.defaultValue = defaultValue;
        }
    }

    /// <summary>
    /// Class to enable using Xml serialization in .NET CF 3.x. <see cref="XmlElement"/> serialization is not implemented.
    /// </summary>
    /// <remarks>Support for serializing/deserializing immutable types</remarks>
    public class CustomXmlSerializedObject : IXmlSerializable
    {
        protected CustomXmlSerializedObject() { }

        public XmlSchema GetSchema()
        {
            return null;
        }


        /// <summary>
        /// The first field with a matching name wins; names without a field and null values are
        /// ignored.
        /// </summary>
        private void SetImmutableStructFieldValue(ImmutableFieldParser fields, string elementName, string val)
        {
            if (val != null)
            {
                foreach (ImmutableField field in fields.Fields)
                {
                    if (field.ElementName == elementName)
                    {
                        SetImmutableStructFieldValue(field, elementName, val);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value of an immutable struct (i.e. a low-level type) which is not handled by the XmlSerializer
        /// </summary>
        /// <param name="field">the immutable field we're dealing with</param>
        /// <param name="elementName">the element's name</param>
        /// <param name="val">the element's value</param>
        /// <remarks>Handles immutable non-XML-serializable low-level types</remarks>
        private void SetImmutableStructFieldValue(ImmutableField field, string elementName, string val)
        {
            if (val != null)
            {

                // Enums are parsed by member name, and Boolean, DateTime and numbers use
                // XmlConvert so parsing does not depend on the current culture.
                Type t = field.Finfo.FieldType;
                if (t.IsEnum)
                {
                    field.Finfo.SetValue(this, Enum.Parse(t, val));
                    return;
                }
                object o = null;
                if (t.IsEnum)
                {
                    field.Finfo.SetValue(this, Enum.Parse(t, val));
                    return;
                }
                else if (t == typeof(Boolean))
                    o = XmlConvert.ToBoolean(val);
                else if (t == typeof(DateTime))
                    o = XmlConvert.ToDateTime(val, XmlDateTimeSerializationMode.RoundtripKind);
                else if (t == typeof(String))
                    o = val;
                else if (t == typeof(Double))
                    o = XmlConvert.ToDouble(val);
                else if (t == typeof(Single))
                    o = XmlConvert.ToSingle(val);
                else if (t == typeof(Int32))
                    o = XmlConvert.ToInt32(val);
                else
                    o = Convert.ChangeType(val, t, CultureInfo.InvariantCulture);
                field.Finfo.SetValue(this, o);
            }
        }

        /// <summary>
        /// Sets the value of an immutable field which is serialized other than inlined into the XML, 
        /// that is, one that is serialzied with the XmlSerializer or IXmlSerializable methods.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="fields"></param>
        /// <param name="elementName"></param>
        /// <param name="val"></param>
        /// <remarks>Immutable, hidden from the outside and not inlined into the XML</remarks>
        private void SetImmutableFieldValue(XmlReader reader, ImmutableFieldParser fields, string elementName, string val)
        {
            if (val != null)
            {
                // A value of null reaches here for empty elements, and the whole element is then
                // skipped.
                ImmutableField field = fields.GetFieldByName(elementName);
                if (field != null)
                {
                    Type type = field.Finfo.FieldType;
                    if (type.GetInterface("IXmlSerializable") != null)
                    {
                        // The field type must have a public parameterless constructor, or this
                        // throws.
                        object o = type.GetConstructor(Type.EmptyTypes).Invoke(null);
                        IXmlSerializable xsr = o as IXmlSerializable;
                        xsr.ReadXml(reader);
                        field.Finfo.SetValue(this, o);
                        return;
                    }
                    else if (type.IsClass && type != typeof(String))
                    {
                        XmlSerializer xsr = XmlSerializerCache.GetInstance(type);
                        reader.ReadStartElement();
                        object o = xsr.Deserialize(reader);
                        reader.ReadEndElement();
                        field.Finfo.SetValue(this, o);
                        return;
                    }

                    // Value types are read from the text inside the element, and the reader is
                    // then moved past the closing tag.
                    reader.ReadStartElement();
                    val = reader.Value;
                    SetImmutableStructFieldValue(field, elementName, val);
                    while (reader.NodeType != XmlNodeType.EndElement)
                        reader.Read();
                    reader.Read();
                    return;
                }
            }

            // Unknown or empty elements are skipped so the read loop can continue with the next
            // sibling.
            if (!reader.IsEmptyElement)
            {
                int depth = reader.Depth;
                reader.ReadStartElement();
                while (reader.NodeType != XmlNodeType.EndElement || reader.Depth > depth)
                    reader.Read();
            }

            reader.Read();
        }

        /// <summary>
        /// This method is called when the serialized version of the object doesn't have a serialized value for an element that the object needs.
        /// By default an InvalidOperationException is thrown. Override this method if you want to ignore this error.
        /// If you ignore this error, note that the XmlReader will not have been read forward by this method.
        /// </summary>
        /// <param name="reader">The XmlReader that is currently handling the serialized version of the object.</param>
        /// <param name="elementName">The name of the element which was not found in the serialized version of the object.</param>
        /// <param name="val">The string value of the element in the serialized version of the object, or null if not available.</param>
        protected virtual void ElementNotFound(XmlReader reader, string elementName, string val)
        {
            throw new InvalidOperationException("Error while deserializing in " + this.GetType().ToString() + ", " + elementName + " element not found.");
        }

        public void ReadXml(XmlReader reader)
        {
            ImmutableFieldParser fields = ImmutableFieldParser.GetImmutableReadonlyFields(GetType());

            // Attributes are handled first, while the reader is still on the start tag;
            // MoveToElement then goes back for the child elements.
            while (reader.MoveToNextAttribute())
            {
                SetImmutableStructFieldValue(fields, reader.Name, reader.Value);
            }
            reader.MoveToElement();
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                // Each call consumes one child element, so the loop stops at the parent's end tag.
                do
                {
                    SetImmutableFieldValue(reader, fields, reader.Name, reader.Value);
                } while (reader.NodeType != XmlNodeType.EndElement);
            }

            // Moves past the end tag, or past the element itself when it was empty.
            reader.Read();
        }

        /// <summary>
        /// Anything that can't be written, by default, otherwise, doesn't get written at all or with a null
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            foreach (ImmutableField immField in ImmutableFieldParser.GetImmutableReadonlyFields(GetType()).Fields.OrderBy(f => f.SerializeAs == XmlTypeCode.Element))
            {
                string content = null;
                object val = immField.Finfo.GetValue(this);
                // A null field is written as an empty string, which reads back as an empty string
                // and not as null.
                if (val == null)
                {
                    content = String.Empty;
                }
                else
                {
                    Type t = val.GetType();
                    if (t == typeof(Boolean))
                        content = XmlConvert.ToString((Boolean)val);
                    else if (t == typeof(DateTime))
                        content = XmlConvert.ToString((DateTime)val, XmlDateTimeSerializationMode.RoundtripKind);
                    else if (t == typeof(String))
                        content = val as String;
                    else if (t.IsSubclassOf(typeof(DummyXmlElement)))
                        content = null;
                    else if (t.GetInterface("IXmlSerializable") != null)
                    {
                        IXmlSerializable xsr = val as IXmlSerializable;
                        writer.WriteStartElement(immField.ElementName);
                        xsr.WriteXml(writer);
                        writer.WriteEndElement();
                        content = null;
                    }
                    else if (t.IsClass)
                    {
                        // Optional class-typed fields are compared to the default string with
                        // Equals, so only fields whose value equals that string are left out.
                        if (!immField.Optional || (immField.Optional && !val.Equals(immField.DefaultValue)))
                        {
                            XmlSerializer xsr = XmlSerializerCache.GetInstance(t);
                            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                            // An empty namespace mapping keeps the XmlSerializer from adding xsi
                            // and xsd declarations to each nested element.
                            ns.Add("", "");
                            writer.WriteStartElement(immField.ElementName);
                            xsr.Serialize(writer, val, ns);
                            writer.WriteEndElement();
                            content = null;
                        }
                    }
                    else
                        content = String.Format(CultureInfo.InvariantCulture, "{0}", val);
                }
                if (content != null)
                {
                    // Optional fields equal to their default string are left out, and the reader
                    // then leaves them at their constructed values.
                    if (!immField.Optional || (immField.Optional && content != immField.DefaultValue))
                    {
                        // Attribute fields must come before any element output, because XmlWriter
                        // cannot add attributes once child content has been written.
                        if (immField.SerializeAs == XmlTypeCode.Element)
                            writer.WriteElementString(immField.ElementName, content);
                        else
                            writer.WriteAttributeString(immField.ElementName, content);
                    }
                }
            }
        }

        #region Helper classes
        protected class ImmutableField
        {
            public string ElementName { get { return elementName; } }
            public XmlTypeCode SerializeAs { get { return serializeAs; } }
            public string SchemaProviderMethod { get { return schemaProviderMethod; } }
            public bool Optional { get { return optional; } }
            public FieldInfo Finfo { get { return fieldInfo; } }
            public string DefaultValue { get { return defaultValue; } }

            public ImmutableField(string elementName, XmlTypeCode serializeAs, FieldInfo fi, bool optional, string defaultValue,
                string schemaProviderMethod)
            {
                this.elementName = elementName;
                this.serializeAs = serializeAs;
                this.fieldInfo = fi;
                this.optional = optional;
                this.defaultValue = defaultValue;
                this.schemaProviderMethod = schemaProviderMethod;
            }

            private readonly string elementName;
            private readonly XmlTypeCode serializeAs;
            private readonly string schemaProviderMethod;
            private readonly bool optional;
            private readonly FieldInfo fieldInfo;
            private readonly string defaultValue;
        }

        protected class ImmutableFieldParser
        {
            public IEnumerable<ImmutableField> Fields
            {
                get
                {
                    return fieldsList;
                }
            }

            public void Add(ImmutableField immField)
            {
                // Element names must be unique per type; a duplicate makes the dictionary throw.
                fieldsDict.Add(immField.ElementName, immField);
                fieldsList.Add(immField);
            }

            public ImmutableField GetFieldByName(string name)
            {
                ImmutableField fi = null;
                if (fieldsDict.TryGetValue(name, out fi))
                    return fi;
                return null;
            }

            public static ImmutableFieldParser GetImmutableReadonlyFields(Type type)
            {
                var fieldsList = new ImmutableFieldParser();
                // Only non-public fields declared on the type itself are returned, so private
                // fields of base classes are not serialized.
                FieldInfo[] finfo = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

                foreach (FieldInfo f in finfo)
                {
                    SerializeImmutableAsAttribute sia = null;
                    Attribute[] attributes = Attribute.GetCustomAttributes(f);

                    bool serializeAsAttributes = false;
                    bool optional = false;
                    string defaultValue = null, schemaProvider = null;

                    foreach (Attribute a in attributes)
                    {
                        Type t = a.GetType();
                        if (t == typeof(SerializeImmutableAsAttribute))
                        {
                            sia = a as SerializeImmutableAsAttribute;
                        }
                        else if (t == typeof(SerializeAsAttributeAttribute))
                        {
                            serializeAsAttributes = true;
                        }
                        else if (t == typeof(OptionalFieldByDefaultValueAttribute))
                        {
                            optional = true;
                            defaultValue = (a as OptionalFieldByDefaultValueAttribute).DefaultValue;
                        }
                    }

                    if (sia != null)
                    {
                        XmlTypeCode sa;
                        if (serializeAsAttributes)
                            sa = XmlTypeCode.Attribute;
                        else
                            sa = XmlTypeCode.Element;

                        // Fields keep the order reflection returns them in, which sets the write
                        // order among the attributes and among the elements.
                        fieldsList.Add(new ImmutableField(sia.ElementName, sa, f, optional, defaultValue, schemaProvider));
                    }
                }
                return fieldsList;
            }

            private readonly List<ImmutableField> fieldsList = new List<ImmutableField>();
            private readonly Dictionary<string, ImmutableField> fieldsDict = new Dictionary<string, ImmutableField>();

            public void ExecuteForAll(Action<ImmutableField> action)
            {
                foreach (ImmutableField f in fieldsList)
                {
                    action(f);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Enables serialization of an object with readonly (const) fields (such as creation date and time) to Xml, and deserialization
    /// as well. The <code>readonly</code> fields are changed during deserialization using reflection. This class can therefore be used in
    /// Xml serialization without having to have a parameterless constructor, which is what attributes, for example, require.
    /// </summary>
    public class ImmutableObject : CustomXmlSerializedObject
    {
        protected ImmutableObject() { }
    }
}

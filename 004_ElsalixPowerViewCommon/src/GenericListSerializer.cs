/*
 * Serializes a sequence of T to XML as consecutive elements, each written by an XmlSerializer for
 * the item's runtime type, and reads such a sequence back by treating every child element's name
 * as the name of a type to deserialize. Reading and writing share a static cache of XmlSerializer
 * instances keyed by the simple type name. Static fields are per closed generic type, so each T
 * has its own cache and its own test for accepting a type. Round trips rely on each item's element
 * name matching its class name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// GenericListSerializer provides serialization and deserialization methods.
    /// </summary>
    /// <typeparam name="T">Type of list items (may be an interface or abstract base class).</typeparam>
    public class GenericListSerializer<T>
    {
        #region Serialization Cache
        /// <summary>
        /// Keyed by Type.Name without namespace, so two types with the same short name share one
        /// serializer entry.
        /// </summary>
        private static Dictionary<string, XmlSerializer> _serializerCache = new Dictionary<string, XmlSerializer>(); 
        #endregion

        #region IsTypeDerived
        /// <summary>
        /// Initialized before _nameT; this works because the chosen predicate reads _nameT only
        /// when it is called, not when it is created.
        /// </summary>
        private static Predicate<Type> _isTypeDerived = GetIsDerivedImpl();
        #endregion

        #region TypeName
        private static string _nameT = typeof(T).Name;
        #endregion

        #region Determining if Type is Derived from T
        private static Predicate<Type> GetIsDerivedImpl()
        {
            return typeof(T).IsInterface ?
                new Predicate<Type>(ImplementsT) : new Predicate<Type>(DerivedFromT);
        }

        private static bool ImplementsT(Type type)
        {
            // Matches by the interface's short name, as GetInterface does when given a bare name.
            return type.GetInterface(_nameT) != null;
        }

        private static bool DerivedFromT(Type type)
        {
            return type.IsSubclassOf(typeof(T)) || type == typeof(T);
        }
        #endregion

        #region IEnumerable<T> Member
        /// <summary>
        /// Deserialize the list of objects
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        public IEnumerable<T> Deserialize(XmlReader reader)
        {
            List<T> list = new List<T>();

            reader.MoveToElement();
            // An empty wrapper element such as <Items/> has no children and no end tag, so only
            // the final Read runs and the list stays empty.
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement();

                do
                {
                    reader.MoveToContent();

                    // Stops at the wrapper's end tag; each child's Deserialize leaves the reader
                    // after that child, and MoveToContent skips any whitespace before the next
                    // one.
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    XmlSerializer serializer = GetSerializerByTypeName(reader.Name);
                    list.Add((T)serializer.Deserialize(reader));

                } while (reader.NodeType != XmlNodeType.EndElement);
            }

            reader.Read();  // Consume the end element

            return list;
        }

        /// <summary>
        /// Serialize this object
        /// </summary>
        /// <param name="writer">The XMLWriter</param>
        public void Serialize(IEnumerable<T> list, XmlWriter writer)
        {
            foreach (var obj in list)
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops XmlSerializer from adding its
                // default xsi and xsd declarations to every item.
                ns.Add("", "");
                // Uses the runtime type, so derived items keep their own members and are written
                // under their own element name.
                GetSerializerByType(obj.GetType()).Serialize(writer, obj, ns);
            }
        }

        private XmlSerializer GetSerializerByType(Type type)
        {
            XmlSerializer serializer = null;
            string typeName = type.Name;
            if (!_serializerCache.TryGetValue(typeName, out serializer))
            {
                serializer = new XmlSerializer(type);
                _serializerCache.Add(typeName, serializer);
            }
            return serializer;
        }

        private XmlSerializer GetSerializerByTypeName(string typeName)
        {
            XmlSerializer serializer = null;
            if (!_serializerCache.TryGetValue(typeName, out serializer))
            {
                serializer = new XmlSerializer(FindType(typeName));
                _serializerCache.Add(typeName, serializer);
            }
            return serializer;
        }

        /// <summary>
        /// Search order is Type.GetType on the bare name, then the types of the executing assembly,
        /// then every other loaded assembly; the first type with that Name that passes
        /// _isTypeDerived is used, and types in assemblies not yet loaded are not found.
        /// </summary>
        private Type FindType(string typeName)
        {
            // Check the simple case
            Type type = Type.GetType(typeName);
            if (type != null && _isTypeDerived(type))
                return type;

            // Check all the types in this assembly
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            foreach (var candidateType in executingAssembly.GetTypes())
                if (candidateType.Name == typeName && _isTypeDerived(candidateType))
                    return candidateType;

            // Check all the types in all other loaded assemblies
            foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
                if (loadedAssembly != executingAssembly)
                    foreach (var candidateType in loadedAssembly.GetTypes())
                        if (candidateType.Name == typeName && _isTypeDerived(candidateType))
                            return candidateType;

            // GetType().Name here is this serializer's own closed type name,
            // GenericListSerializer`1, not the name of T.
            throw new NotSupportedException("Unsupported element (" + typeName + ") found while deserializing " + GetType().Name);
        }
        #endregion

    }
}

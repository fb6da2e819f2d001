/*
 * Wraps an existing PropertyDescriptor and replaces its display name and description with text
 * from the assembly's Resources, falling back when no resource exists. Keys are built from the
 * component type's short name and the property's display name. They are looked up on every read,
 * so the text follows the UI culture current at that moment. All other members, including getting,
 * setting and resetting the value, delegate to the wrapped descriptor unchanged.
 */
using System;
using System.ComponentModel;
using System.Resources;
using Elsalix.PowerView.Presentation.Properties;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Get the property attributes from the resource if they exist. 
    /// Otherwise if the attribute does not exist in the resource set, 
    /// get the property attributes hard coded in the control library.
    /// Used as a wrapper on a regular PropertyDescriptor to initialize the DisplayName and Description 
    /// according to the culture
    /// </summary>
    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {

        private System.ComponentModel.PropertyDescriptor basePropertyDescriptor;
        private System.Resources.ResourceManager resourceManager;
        /// <summary>
        /// Short type name without namespace, used as the key prefix; component types with the same
        /// short name share resource keys.
        /// </summary>
        private string baseClassName = "";

        /// <summary>
        /// The base constructor copies the wrapped descriptor's name and attributes into this one.
        /// </summary>
        public GlobalizedPropertyDescriptor(System.ComponentModel.PropertyDescriptor basePropertyDescriptor)
            : base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;

            resourceManager = Resources.ResourceManager;
            baseClassName = basePropertyDescriptor.ComponentType.Name;

        }

        public override bool CanResetValue(object component)
        {
            return basePropertyDescriptor.CanResetValue(component);
        }

        public override System.Type ComponentType
        {
            get { return basePropertyDescriptor.ComponentType; }
        }

        public override string DisplayName
        {
            get
            {
                // Example: for component type Chart and display name Title, the keys tried are
                // "ChartTitle", then "PropertyTitle", and otherwise the untranslated "Title" is
                // returned.
                string resource = resourceManager.GetString(baseClassName + basePropertyDescriptor.DisplayName);
                
                if (resource == null)
                {
                    resource = resourceManager.GetString("Property" + basePropertyDescriptor.DisplayName);
                }

                if (resource == null)
                {
                    resource = basePropertyDescriptor.DisplayName;
                }

                return (resource);
            }
        }

        public override string Description
        {
            get
            {
                // Description keys add the suffix "Description" to the same two keys, so they too
                // come from the display name, not from Name.
                string resource = resourceManager.GetString(baseClassName + basePropertyDescriptor.DisplayName + "Description");

                if (resource == null)
                {
                    resource = resourceManager.GetString("Property" + basePropertyDescriptor.DisplayName + "Description");
                }

                if (resource == null)
                {
                    // Last fallback is a generic resource text; if that key is missing too,
                    // GetString returns null and so does this property.
                    resource = resourceManager.GetString("PropertyDescriptionNotAvailable");
                }

                return (resource);
            }
        }

        public override object GetValue(object component)
        {
            return basePropertyDescriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get { return basePropertyDescriptor.IsReadOnly; }
        }

        public override string Name
        {
            get { return basePropertyDescriptor.Name; }
        }

        public override Type PropertyType
        {
            get { return basePropertyDescriptor.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            basePropertyDescriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return basePropertyDescriptor.ShouldSerializeValue(component);
        }

        public override void SetValue(object component, object value)
        {
            basePropertyDescriptor.SetValue(component, value);
        }
    }
}

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ {

	/// <summary>
	/// Generic name-value pair
	/// </summary>
	public class NameValuePair<T> : ImmutableObject {
		/// <summary>
		/// Parameter name
		/// </summary>
		[SerializeAsAttribute]
		[SerializeImmutableAs("Name")]
		protected readonly string name;

		/// <summary>
		/// Parameter value
		/// </summary>
		[SerializeImmutableAs("Value")]
		[SerializeAsAttribute]
		protected readonly T value;

		/// <summary>
		/// Gets the name
		/// </summary>
		public string Name {
			get {
				return name;
			}
		}

		/// <summary>
		/// Gets the value
		/// </summary>
		public T Value {
			get {
				return value;
			}
		}

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="name">Name</param>
		/// <param name="value">Value</param>
		public NameValuePair(string name, T value) {
			// Fields are readonly; the parameterless constructor leaves name null and value at
			// default(T).
			this.name = name;
			this.value = value;
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public NameValuePair() {
		}

		/// <summary>
		/// String representation of this instance
		/// </summary>
		/// <returns>String representation</returns>
		public override string ToString() {
			// For value types ReferenceEquals compares boxed copies and is always false, so 0
			// prints as "0"; only a null reference prints "Null".
			return (name != null ? name : "Null") + " = " + (!ReferenceEquals(value, default(T)) ? value.ToString() : "Null");
		}
	}
}

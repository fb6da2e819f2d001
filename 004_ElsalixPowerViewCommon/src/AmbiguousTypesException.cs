using System;

namespace Elsalix.PowerView.Common
{
	/// <summary>
	/// This exception is thrown when a type is introspected in checkcompliance methods and
	/// ambiguity is detected.
	/// </summary>
	public sealed class AmbiguousTypesException : Exception
	{
		/// <summary>
		/// Kept so handlers can read both types without parsing the message.
		/// </summary>
		private Type m_Type1;
		private Type m_Type2;

		/// <summary>
		/// Initializes a new instance of a <see cref="AmbiguousTypesException"/>, given the two types for
		/// which the ambiguity holds.
		/// </summary>
		/// <param name="type1">First type for which ambiguity was detected.</param>
		/// <param name="type2">Second type for which ambiguity was detected.</param>
		public AmbiguousTypesException(Type type1, Type type2) : base("Types cannot be distinguished from one another in a way that enables comparison.\r\n\r\nType 1: " + type1.FullName + "\r\nType 2: " + type2.FullName + "\r\n\r\nNOTE: This exception indicates an internal problem in the duck typing library.  Please let the author know if this exception is encountered.  (http://www.ducktyping.example)  Developers: For more information on the types involved, refer to the Type1 and Type2 properties of this exception.")
		{
			m_Type1 = type1;
			m_Type2 = type2;
		}

		/// <summary>
		/// Gets the first ambiguous type.
		/// </summary>
		public Type Type1 { get { return m_Type1; } }

		/// <summary>
		/// Gets the second ambiguos type.
		/// </summary>
		public Type Type2 { get { return m_Type2; } }
	}
}

using System.Linq;

namespace Elsalix.PowerView.Common
{
	/// <summary>
	/// Helper class used to arrange the flags to message mapping
	/// </summary>
	public class Fmap
	{
		/// <summary>
		/// The private constructor means no instances; only the static factories are used.
		/// </summary>
		private Fmap()
		{
		}

		public static FMap<string> Get(uint from, string to)
		{
			return new FMap<string>(from, to);
		}

		public static FMap<T> Get<T>(uint from, T to)
		{
			return new FMap<T>(from, to);
		}

	}

}

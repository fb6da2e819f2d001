namespace Elsalix.PowerView.Connections {
	/// <summary>
	/// Port info object, used for adding port mappings on XP SP3
	/// </summary>
	public interface IPortInfo {
		/// <summary>
		/// ID labels the mapping. Port and Protocol alone identify it when it is removed.
		/// </summary>
		string ID { get; }
		int Port { get; }
		string Protocol { get; }
	}
}

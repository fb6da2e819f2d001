/*
 * Declares two callbacks: one is handed sent bytes, the other received bytes.
 */
namespace Elsalix.PowerView.Connections {
	public interface ICommListener {
		void BytesSent(byte[] bytes);
		void BytesReceived(byte[] bytes);
	}
}

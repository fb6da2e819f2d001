namespace Elsalix.PowerView.LcdSimulatorCommunication
{
    /// <summary>
    /// What the LCD simulator offers over .NET Remoting: it takes the bytes PowerView sends as
    /// instrument commands and hands back what the simulated instrument answered.
    /// </summary>
    public interface IPQSimulatedHandshake
    {
        /// <summary>
        /// Takes the bytes the simulated instrument sent since the last call; null or an empty
        /// buffer when there are none.
        /// </summary>
        PQSimulatedConnectionData ReadBuffer();

        /// <summary>
        /// Drops the bytes not yet read, in both directions.
        /// </summary>
        void ClearBuffers();

        /// <summary>
        /// Passes bytes to the simulated instrument as if they came over its port.
        /// </summary>
        void ExecuteCommand(byte[] buffer);
    }
}

using System;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// This class encapsulates additional information useful when a measurement is deserialized into a structural form.
    /// </summary>
    /// <typeparam name="T2">Type of deserialized object.</typeparam>
    public class DeserializedArgs<T2> : EventArgs
    {
        /// <summary>
        /// FileName may be reassigned by event handlers. Data is set once in the constructor.
        /// </summary>
        private string _fileName;
        private readonly T2 _data;

        /// <summary>
        /// Gets or sets filename which was used for deserialization.
        /// </summary>
        public string FileName
        {
            get { return this._fileName; }
            set { this._fileName = value; }
        }
        /// <summary>
        /// Gets deserialized measurements data.
        /// </summary>
        public T2 Data { get { return this._data; } }

        /// <summary>
        /// Initializes <see cref="DeserializedArgs{T2}"/> class contructor.
        /// </summary>
        /// <param name="fileName">Filename used for deserialization.</param>
        /// <param name="args">Deserialized data.</param>
        public DeserializedArgs(string fileName, T2 args)
        {
            this._fileName = fileName;
            // The data is stored as passed; handlers see the same object the caller holds.
            this._data = args;
        }
    }

}

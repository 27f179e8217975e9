#region Using Declarations

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace IAStorUtil.Events
{
    /// <summary>
    /// Storage event arguments.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Arrays need to be XML Serializable")]
    [Serializable]
    public class StorageEventArgs : System.EventArgs
    {
        /// <summary>
        /// Get the system data.
        /// </summary>
        public SystemData Data { get; private set; }

        /// <summary>
        /// Creates a new StorageEventArgs object.
        /// </summary>
        /// <param name="data">System data.</param>
        public StorageEventArgs(SystemData data) 
        { 
            // The snapshot reference is kept as passed, so later changes to that object are
            // visible through Data. Null is accepted and stored without a check.
            this.Data = data; 
        }
    }
}

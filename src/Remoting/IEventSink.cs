namespace IAStorUtil.Remoting
{
    /// <summary>
    /// Callbacks the storage service makes on a registered client.
    /// </summary>
    public interface IEventSink
    {
        /// <summary>
        /// A new snapshot of the storage system.
        /// </summary>
        void StorageDataChanged(SystemData data);

        /// <summary>
        /// The settings of the named user changed.
        /// </summary>
        void UserSettingsChanged(string user);
    }
}

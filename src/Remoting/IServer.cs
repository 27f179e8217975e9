using System.Runtime.Remoting;
using IAStorUtil.Preferences;
using IAStorUtil.StorageAction;

namespace IAStorUtil.Remoting
{
    /// <summary>
    /// The storage service as its clients reach it, at ipc://ServerChannel/Server.rem.
    /// </summary>
    public interface IServer
    {
        /// <summary>
        /// The whole system data model.
        /// </summary>
        SystemData DataModel { get; }

        /// <summary>
        /// The system preferences the service holds.
        /// </summary>
        SystemPreferences Preferences { get; }

        bool OnSystemPreferencesChange(SystemPreferences preferences);

        /// <summary>
        /// Performs the action; its Error comes back with the result.
        /// </summary>
        bool ApplyAction(ref BaseAction action);

        bool OnUserSettingsChange(string user);

        bool Ping();

        /// <summary>
        /// Adds or drops an event sink, marshaled by the client.
        /// </summary>
        void Register(ObjRef eventSink);

        void Unregister(ObjRef eventSink);
    }
}

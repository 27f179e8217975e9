// Stand-in for the storage service, a host this machine lacks: it answers from its data model
// and drives no device.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using IAStorUtil;
using IAStorUtil.Preferences;
using IAStorUtil.Remoting;
using IAStorUtil.StorageAction;

namespace StorageService
{
    public class Server : MarshalByRefObject, IServer
    {
        private readonly object mLock = new object();
        private readonly Dictionary<string, IEventSink> mSinks = new Dictionary<string, IEventSink>();
        private SystemData mData;
        private SystemPreferences mPreferences = new SystemPreferences();

        public Server(SystemData data)
        {
            mData = data;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public SystemData DataModel
        {
            get { lock (mLock) return mData; }
        }

        public SystemPreferences Preferences
        {
            get { lock (mLock) return mPreferences; }
        }

        public bool OnSystemPreferencesChange(SystemPreferences preferences)
        {
            lock (mLock) mPreferences = preferences;
            return true;
        }

        /// <summary>
        /// An action's handles must each be the Id of a disk, volume, array or port; an action
        /// with none is not implemented here. A VolumeDelete that passes removes the volume.
        /// </summary>
        public bool ApplyAction(ref BaseAction action)
        {
            List<uint> handles = new List<uint>();
            foreach (string name in new[] { "Handle", "VolumeHandle", "DiskHandle" })
            {
                PropertyInfo property = action.GetType().GetProperty(name);
                if (property != null && property.PropertyType == typeof(uint))
                    handles.Add((uint)property.GetValue(action, null));
            }

            lock (mLock)
            {
                action.Error = handles.Count == 0 ? SdiError.NotImplemented : SdiError.Ok;
                foreach (uint handle in handles)
                {
                    if (!mData.ContainsDisk(handle) && !mData.ContainsVolume(handle) &&
                        !mData.ContainsArray(handle) && !mData.ContainsPort(handle))
                        action.Error = SdiError.InvalidDeviceHandle;
                }
            }

            VolumeDelete delete = action as VolumeDelete;
            if (delete != null && action.Error == SdiError.Ok)
            {
                SystemData data;
                lock (mLock)
                {
                    mData.Volumes.Remove(mData.GetVolumeById(delete.Handle));
                    data = mData;
                }
                Push(sink => sink.StorageDataChanged(data));
            }
            return action.Error == SdiError.Ok;
        }

        public bool OnUserSettingsChange(string user)
        {
            Push(sink => sink.UserSettingsChanged(user));
            return true;
        }

        public bool Ping()
        {
            return true;
        }

        public void Register(ObjRef eventSink)
        {
            lock (mLock) mSinks[eventSink.URI] = (IEventSink)RemotingServices.Unmarshal(eventSink);
        }

        public void Unregister(ObjRef eventSink)
        {
            lock (mLock) mSinks.Remove(eventSink.URI);
        }

        /// <summary>
        /// Takes a new model and pushes it to every client.
        /// </summary>
        public void SetDataModel(SystemData data)
        {
            lock (mLock) mData = data;
            Push(sink => sink.StorageDataChanged(data));
        }

        /// <summary>
        /// Calls every sink; one whose call fails has lost its client and is dropped.
        /// </summary>
        private void Push(Action<IEventSink> call)
        {
            List<KeyValuePair<string, IEventSink>> sinks;
            lock (mLock) sinks = new List<KeyValuePair<string, IEventSink>>(mSinks);

            foreach (KeyValuePair<string, IEventSink> sink in sinks)
            {
                try
                {
                    call(sink.Value);
                }
                catch (Exception)
                {
                    lock (mLock) mSinks.Remove(sink.Key);
                }
            }
        }
    }
}

/*
 * Walks through a client's session with the storage service. It subscribes to connection changes,
 * then reads the data model once and prints its status, features and volumes. It wires an
 * EventTranslator between the service's event sink and four console handlers, sends one
 * VolumeDelete, prints each cache's mode and closes the connection. The model has to be read
 * before the translator is built, because the translator takes that snapshot as its starting
 * point.
 */
using System;
using System.Globalization;
using IAStorUtil;
using IAStorUtil.Remoting;
using IAStorUtil.StorageAction;
using IAStorUtil.TableConverters;

namespace Example
{
    /// <summary>
    /// What a user interface does with the library: connect, show the model, hear its events,
    /// send an action, close.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // Subscribed before DataModel is read, so any connection change during that first read
            // is printed.
            ServiceConnection.ConnectionChanged += connected => Console.WriteLine("Connected: " + connected);

            SystemData data = ServiceConnection.DataModel;
            // A null model is taken to mean the service did not answer, and the program exits with
            // 1 without hooking any events.
            if (data == null)
            {
                Console.WriteLine("The storage service does not answer.");
                return 1;
            }

            Console.WriteLine("Status: " + data.Status);
            Console.WriteLine("Features: " + string.Join(", ", data.FeaturesSupported));
            foreach (VolumeTable volume in data.Volumes)
                Console.WriteLine("Volume {0}: {1}, {2}", volume.Id, volume.VolumeName, volume.Status);

            EventTranslator translator = new EventTranslator(data);
            // Each snapshot the service pushes through the sink goes to the translator, which
            // raises the typed events hooked below.
            ServiceConnection.EventSink.StorageDataChanged += translator.TranslateEvent;
            translator.DiskHandler += (sender, e) => Console.WriteLine("Disk event: {0} on port {1}", e.EventType, e.PortName);
            translator.VolumeHandler += (sender, e) => Console.WriteLine("Volume event: {0} ({1})", e.EventType, e.VolumeData.VolumeName);
            translator.NvcHandler += (sender, e) => Console.WriteLine("Cache event: " + e.EventType);
            translator.ComprehensiveHandler += (sender, e) => Console.WriteLine("Severity of the change: " + e.Severity);

            if (data.Volumes.Count > 0)
            {
                BaseAction action = new VolumeDelete(data.Volumes[0].Id);
                // The action is passed by ref, so the Error printed next is read from the action
                // as it came back from the service.
                bool done = ServiceConnection.ApplyAction(ref action);
                Console.WriteLine("VolumeDelete: {0} ({1})", done, action.Error);
            }

            foreach (NVCacheTable cache in data.Nvcs)
                Console.WriteLine(NvcacheTableConverters.GetCacheModeString(cache, CultureInfo.CurrentCulture));

            ServiceConnection.Close();
            // Exit code 0 only means the model was read; it does not reflect whether the delete
            // succeeded.
            return 0;
        }
    }
}

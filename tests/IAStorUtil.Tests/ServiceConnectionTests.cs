using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using IAStorUtil.Events;
using IAStorUtil.Preferences;
using IAStorUtil.Remoting;
using IAStorUtil.StorageAction;
using Xunit;

namespace IAStorUtil.Tests
{
    /// <summary>
    /// Connection, preferences, actions and user settings against the stand-in storage service,
    /// started for each test from a data file of the test's own and stopped after it.
    /// </summary>
    public class ServiceConnectionTests : IDisposable
    {
        private readonly Process mService;
        private readonly List<bool> mConnections = new List<bool>();

        public ServiceConnectionTests()
        {
            // UseOwnWorkingDirectory does nothing itself, but calling it runs the TestData static
            // constructor first, so service.xml is written into the run's own temporary directory.
            TestData.UseOwnWorkingDirectory();
            using (StreamWriter writer = new StreamWriter("service.xml"))
                new XmlSerializer(typeof(SystemData)).Serialize(writer, TestData.Model());

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StorageService.exe");
            // The executable path is quoted so that a base directory containing spaces still
            // reaches mono as one argument.
            mService = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" service.xml")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // Tests touch ServiceConnection only after the service prints "ready"; any other first
            // line fails the constructor.
            Assert.Equal("ready", mService.StandardOutput.ReadLine());
            // ConnectionChanged is static, so it is subscribed only once the service is up. The
            // previous Dispose left the connection offline, so the first entry a test records is
            // the change to connected.
            ServiceConnection.ConnectionChanged += OnConnectionChanged;
        }

        private void OnConnectionChanged(bool connected)
        {
            mConnections.Add(connected);
        }

        public void Dispose()
        {
            // A test may already have killed the service, and Kill on an exited process throws.
            if (!mService.HasExited)
                mService.Kill();
            mService.WaitForExit();
            // The connection finds the service gone and goes offline for the next test.
            ServiceConnection.Ping();
            // The event is static, and a handler left attached would keep filling the lists of
            // disposed test instances.
            ServiceConnection.ConnectionChanged -= OnConnectionChanged;
        }

        [Fact]
        public void DataModelIsReadAndConnectionChangesAreReported()
        {
            SystemData data = ServiceConnection.DataModel;
            Assert.Equal(new uint[] { 20, 21 }, data.Disks.Select(d => d.Id));
            Assert.Equal("Volume_40", Assert.Single(data.Volumes).VolumeName);
            Assert.True(ServiceConnection.Ping());
            // The Ping above adds no second entry, because only changes of state are reported.
            Assert.Equal(new[] { true }, mConnections);

            mService.Kill();
            mService.WaitForExit();
            // Reading the model after the kill yields null and reports the change to offline.
            Assert.Null(ServiceConnection.DataModel);
            Assert.Equal(new[] { true, false }, mConnections);
        }

        [Fact]
        public void SystemPreferencesAreChanged()
        {
            SystemPreferences preferences = ServiceConnection.SystemPreferences;
            preferences.EmailSettings.EnableEmail = true;
            preferences.EmailSettings.RecipientOneEmail = "someone@example.org";
            Assert.True(ServiceConnection.OnSystemPreferencesChange(preferences));

            EmailNotificationSettings email = ServiceConnection.SystemPreferences.EmailSettings;
            Assert.True(email.EnableEmail);
            Assert.Equal("someone@example.org", email.RecipientOneEmail);
        }

        [Fact]
        public void ActionResultAndItsEventComeBack()
        {
            EventTranslator translator = new EventTranslator(ServiceConnection.DataModel);
            List<VolumeEventArgs> events = new List<VolumeEventArgs>();
            translator.VolumeHandler += (s, e) => events.Add(e);
            ServiceConnection.EventSink.StorageDataChanged += translator.TranslateEvent;
            try
            {
                BaseAction action = new VolumeDelete(40);
                // The action is passed by ref, so the call may hand back another object; its
                // results are read from the variable afterwards.
                Assert.True(ServiceConnection.ApplyAction(ref action));
                Assert.Equal(SdiError.Ok, action.Error);
                // The deleted-volume event is expected to have arrived by the time ApplyAction
                // returns.
                VolumeEventArgs deleted = Assert.Single(events);
                Assert.Equal(VolumeEventType.VolumeDeleted, deleted.EventType);
                Assert.Equal(40u, deleted.VolumeData.Id);

                action = new VolumeDelete(99);
                // Volume 99 is not in the model, so the call returns false and the error is set on
                // the action.
                Assert.False(ServiceConnection.ApplyAction(ref action));
                Assert.Equal(SdiError.InvalidDeviceHandle, action.Error);

                // A recovery volume is a mirror unless the caller says otherwise.
                action = new VolumeIrrtCreate();
                // The return value is not checked here; only the RAID level filled in on the
                // returned action matters.
                ServiceConnection.ApplyAction(ref action);
                Assert.Equal(StorageCommon.RaidLevelDomain.Raid1, ((VolumeIrrtCreate)action).RaidLevel);
            }
            finally
            {
                // EventSink outlives this test, so the translator must not keep receiving later
                // tests' events.
                ServiceConnection.EventSink.StorageDataChanged -= translator.TranslateEvent;
            }
        }

        [Fact]
        public void UserSettingsChangeIsHeardBack()
        {
            List<string> users = new List<string>();
            EventHandler<UserSettingsEventArgs> record = (s, e) => users.Add(e.User);
            ServiceConnection.EventSink.UserSettingsChanged += record;
            try
            {
                Assert.True(ServiceConnection.OnUserSettingsChange("someone"));
                Assert.Equal("someone", Assert.Single(users));
            }
            finally
            {
                ServiceConnection.EventSink.UserSettingsChanged -= record;
            }
        }
    }
}

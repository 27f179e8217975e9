/*
 * Checks that each kind of saved setting survives a write and a read back, and what each reader
 * gives when its file is missing, malformed or held by another writer. It covers the system state
 * snapshot, system preferences, tray icon settings, the verify and repair schedule, window
 * placement and the general serializer. The files are opened by name relative to the working
 * directory. That directory is set by the constructor, which xUnit runs before each test.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using IAStorUtil.Preferences;
using Xunit;

namespace IAStorUtil.Tests
{
    /// <summary>
    /// On Mono the settings files go to the working directory (SystemData.xml,
    /// SystemPreferences.xml, Schedule.xml) or to the per-user folder under XDG_CONFIG_HOME.
    /// </summary>
    public class SettingsTests
    {
        public SettingsTests()
        {
            TestData.UseOwnWorkingDirectory();
        }

        /// <summary>
        /// Serializes with a plain XmlSerializer, so that two models can be compared field by field
        /// through their XML text.
        /// </summary>
        private static string Xml(SystemData data)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(SystemData)).Serialize(writer, data);
            return writer.ToString();
        }

        [Fact]
        public void SystemStateIsSavedAndReadBack()
        {
            // A missing file and a truncated document both read back as null instead of throwing.
            File.Delete("SystemData.xml");
            Assert.Null(SavedSystemState.ReadSystemState());
            File.WriteAllText("SystemData.xml", "<SystemData><Disks>");
            Assert.Null(SavedSystemState.ReadSystemState());

            SystemData data = TestData.Model();
            // Adds a strip size so that a list nested inside a RAID level is part of the round
            // trip.
            data.RaidLevels[0].StripSizesSupported.Add(StripSize.SS64KB);
            SavedSystemState.SaveSystemState(data);
            SystemData read = SavedSystemState.ReadSystemState();

            Assert.Equal(Xml(data), Xml(read));
            // Beyond matching the XML, these spot-check a port lookup and the cache mode on the
            // model that was read back.
            Assert.Equal((byte)4, read.GetPortById(11).ScsiPort);
            Assert.Equal(NVCacheMode.NVCacheModeSafe, read.Nvcs[0].NvcacheMode);
        }

        [Fact]
        public void SystemPreferencesFile()
        {
            File.Delete("SystemPreferences.xml");
            // Reading with no file gives the defaults, email off and port 25, and creates the file
            // as a side effect.
            SystemPreferences defaults = SystemSettings.SystemPreferences;
            Assert.False(defaults.EmailSettings.EnableEmail);
            Assert.Equal(25, defaults.EmailSettings.Port);
            Assert.True(File.Exists("SystemPreferences.xml"));

            SystemPreferences changed = new SystemPreferences();
            changed.EmailSettings.EnableEmail = true;
            changed.EmailSettings.SmtpHost = "mail.example";
            changed.EmailSettings.Port = 587;
            changed.EmailSettings.ShowWarning = true;
            // Saving returns true, and a fresh read returns the new host, port and warning flag,
            // with ShowError still off.
            Assert.True(SystemSettings.SaveSystemPreferences(changed));
            EmailNotificationSettings read = SystemSettings.SystemPreferences.EmailSettings;
            Assert.Equal("mail.example", read.SmtpHost);
            Assert.Equal(587, read.Port);
            Assert.True(read.ShowWarning);
            Assert.False(read.ShowError);

            // While another writer holds the file, the saved values are kept, in memory and on disk.
            using (new FileStream("SystemPreferences.xml", FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Equal("mail.example", SystemSettings.SystemPreferences.EmailSettings.SmtpHost);
            // Once the other handle is released, a read still gives the saved host.
            Assert.Equal("mail.example", SystemSettings.SystemPreferences.EmailSettings.SmtpHost);
        }

        [Fact]
        public void EmailSettingsIntegrity()
        {
            // Enabling email with no level chosen turns ShowError on; disabling email clears all
            // three levels.
            EmailNotificationSettings email = new EmailNotificationSettings { EnableEmail = true };
            email.IntegrityCheck();
            Assert.True(email.ShowError);

            email = new EmailNotificationSettings { EnableEmail = false, ShowError = true, ShowInfo = true, ShowWarning = true };
            email.IntegrityCheck();
            Assert.False(email.ShowError || email.ShowInfo || email.ShowWarning);
        }

        [Fact]
        public void TrayIconSettingsAreSavedAndReadBack()
        {
            new TrayIconSettings { ShowError = true, ShowIcon = false, ShowInfo = false, ShowWarning = true }.Write();
            TrayIconSettings read = TrayIconSettings.Create();
            Assert.True(read.ShowError && read.ShowWarning);
            Assert.False(read.ShowIcon || read.ShowInfo);

            // The tray settings file is found by searching under config, since the test does not
            // fix the per-user subfolder it lands in.
            string[] files = Directory.GetFiles(Path.Combine(Environment.CurrentDirectory, "config"), "NaiSettings.xml", SearchOption.AllDirectories);
            File.WriteAllText(Assert.Single(files), "not xml");
            // An unreadable file makes Create fall back to all four flags on.
            read = TrayIconSettings.Create();
            Assert.True(read.ShowError && read.ShowWarning && read.ShowIcon && read.ShowInfo);
        }

        [Fact]
        public void ScheduleIsSavedAndReadBack()
        {
            File.Delete("Schedule.xml");
            // With no Schedule.xml, Create gives a one-time schedule with an interval of 1.
            VerifyRepairSchedulerSettings settings = new VerifyRepairSchedulerSettings().Create();
            Assert.Equal(VerifyRepairSchedulerSettings.RecurrenceOptionEnum.Once, settings.RecurrenceOption);
            Assert.Equal(1, settings.RecurrenceInterval);

            settings.IsEnabled = true;
            settings.RecurrenceOption = VerifyRepairSchedulerSettings.RecurrenceOptionEnum.Weekly;
            settings.RecurrenceInterval = 2;
            settings.SelectedWeekdays = new Collection<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Friday };
            settings.Write();

            VerifyRepairSchedulerSettings read = new VerifyRepairSchedulerSettings().Create();
            Assert.True(File.Exists("Schedule.xml"));
            Assert.True(read.IsEnabled);
            Assert.Equal(VerifyRepairSchedulerSettings.RecurrenceOptionEnum.Weekly, read.RecurrenceOption);
            Assert.Equal(2, read.RecurrenceInterval);
            // The weekdays come back in the order they were saved, Monday then Friday.
            Assert.Equal("Monday Friday", string.Join(" ", read.SelectedWeekdays));
        }

        [Fact]
        public void WindowPlacementIsSavedAndRestored()
        {
            // A manual start position makes the form open at the bounds given here.
            using (Form form = new Form { Text = "Placement test", StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(40, 50, 300, 200) })
            {
                form.Show();
                // DoEvents handles pending window messages, so the form's bounds have settled
                // before they are read or compared.
                Application.DoEvents();
                Rectangle saved = form.Bounds;
                // Saves the current bounds to placement.xml; after the form is moved, restoring
                // from that file is expected to bring back exactly these bounds.
                WindowPlacementSettings.GetWinPlacement("Placement test", "placement.xml");

                form.Bounds = new Rectangle(120, 140, 320, 220);
                Application.DoEvents();
                WindowPlacementSettings.SetWinPlacement("Placement test", "placement.xml");
                Application.DoEvents();
                Assert.Equal(saved, form.Bounds);

                form.Bounds = new Rectangle(120, 140, 320, 220);
                // A placement file that does not exist is expected to leave the form where it is.
                WindowPlacementSettings.SetWinPlacement("Placement test", "no-placement.xml");
                Assert.Equal(new Rectangle(120, 140, 320, 220), form.Bounds);
            }
        }

        [Fact]
        public void SerializerReplacesTheFile()
        {
            // The existing file is longer than the new XML, so stray characters would remain
            // unless the serializer replaces the file rather than writing over its start.
            File.WriteAllText("serialized.xml", new string('x', 4096));
            Serializer.Serialize(new TrayIconSettings { ShowInfo = true }, "serialized.xml");
            using (StreamReader reader = new StreamReader("serialized.xml"))
                Assert.True(((TrayIconSettings)new XmlSerializer(typeof(TrayIconSettings)).Deserialize(reader)).ShowInfo);
        }
    }
}

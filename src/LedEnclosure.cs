/*
 * Drives enclosure LEDs through a plugin found at run time and turns Locate blinks off after a
 * timeout. The constructor reads the locate timeout and plugin directory from the registry, then
 * scans that directory's DLLs for a type implementing LedEnclosurePlugin and creates it. Blink
 * forwards each request to the plugin. A Locate request also starts or restarts a per-slot timer,
 * keyed by bus, device and function, which sends LocateOff when it fires. Timers stay in the list
 * for the life of the object, one entry for each slot ever located.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Globalization;
using Microsoft.Win32;
using IAStorEnclosurePlugin;

namespace IAStorUtil
{
    public class LedEnclosure
    {
        /// <summary>
        /// Per-slot timer. Interval is the timeout in seconds times 1000, so a timeout of 30 fires
        /// after 30000 ms, and the handler then sends LocateOff for that slot.
        /// </summary>
        private class LedLocateTimer : System.Timers.Timer
        {
            private LedEnclosurePlugin mPlugin;
            private FormattedLog mLog;
            private byte mDevice;
            private byte mFunction;
            private byte mBus;

            public LedLocateTimer(LedEnclosurePlugin Plugin, FormattedLog Log, ulong LocateTimeout, byte Bus, byte Device, byte Function)
            {
                mPlugin = Plugin;
                mDevice = Device;
                mFunction = Function;
                mBus = Bus;
                mLog = Log;

                this.Interval = LocateTimeout * 1000;
                this.Elapsed += new ElapsedEventHandler(Timeout);
            }

            /// <summary>
            /// Raised on a thread pool thread because no SynchronizingObject is set. Plugin errors
            /// are logged here rather than propagated out of the timer callback.
            /// </summary>
            private void Timeout(object source, EventArgs e)
            {
                try
                {
                    mPlugin.Blink(BlinkState.LocateOff, mBus, mDevice, mFunction);
                }
                catch (Exception ex)
                {
                    mLog.ErrorNoLocalize("Unexpected error failed to blink: " + ex.ToString());
                }
                // Stopping here makes the timer fire once, even though AutoReset is left at its
                // default.
                this.Stop();
            }

            /// <summary>
            /// Identifies the slot this timer serves; GetTimer uses it so each slot reuses a single
            /// timer.
            /// </summary>
            public bool Equal(byte Bus, byte Device, byte Function)
            {
                if (mDevice == Device && mFunction == Function && mBus == Bus)
                {
                    return true;
                }
                return false;
            }
        }

        private List<LedLocateTimer> mTimerList;
        private LedEnclosurePlugin mPlugin = null;
        private ulong mLocateTimeout = 0;
        private FormattedLog mLog;

        public LedEnclosure(FormattedLog log)
        {
            mLog = log;

            // If the registry lacks the timeout, the plugin is never loaded, so mPlugin stays null
            // and Blink returns false. This also means mTimerList always exists whenever mPlugin
            // does.
            if (!InitTimerList())
            {
                return;
            }

            mPlugin = LoadPlugin(GetPluginPath());
            if (mPlugin == null)
            {
                mLog.ErrorNoLocalize("Failed to load plugin.");
            }
        }

        /// <summary>
        /// Reports whether the registered plugin directory holds a usable plugin type, without
        /// creating an instance of it.
        /// </summary>
        public static bool Exists()
        {
            if (GetPluginType(GetPluginPath()) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks in the native registry view first, then in the 32-bit Wow6432Node view. A
        /// non-numeric timeout value makes ulong.Parse throw out of the constructor.
        /// </summary>
        private bool InitTimerList()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intel\VROC");
            if (key == null)
            {
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Intel\VROC");
            }

            if (key == null)
            {
                return false;
            }

            Object objDefault = key.GetValue("LedLocateTimeout");
            key.Close();
            if (objDefault == null)
            {
                return false;
            }

            mLocateTimeout = ulong.Parse(objDefault.ToString(), CultureInfo.CurrentCulture);
            mTimerList = new List<LedLocateTimer>();
            if (mTimerList == null)
            {
                mLog.ErrorNoLocalize("Failed to init timer list.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty string when the key or value is missing; GetPluginType then finds no
        /// such directory and returns null.
        /// </summary>
        private static String GetPluginPath()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intel\VROC");
            if (key == null)
            {
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Intel\VROC");
            }

            if (key == null)
            {
                return "";
            }

            Object objDefault = key.GetValue("EnclosurePluginPath");
            key.Close();
            if (objDefault == null)
            {
                return "";
            }

            return objDefault.ToString();
        }

        private LedEnclosurePlugin LoadPlugin(String dirPath)
        {
            LedEnclosurePlugin plugin = null;

            try
            {
                Type pluginType = GetPluginType(dirPath);
                if (pluginType != null)
                {
                    plugin = (LedEnclosurePlugin)Activator.CreateInstance(pluginType);
                    mLog.Info("Loaded plugin: " + plugin.Name);
                }
                else
                {
                    mLog.ErrorNoLocalize("Failed to load plugin.");
                }
            }
            catch (Exception ex)
            {
                mLog.ErrorNoLocalize(ex.Message);
            }

            return plugin;
        }

        /// <summary>
        /// Every DLL in the directory is loaded. The break leaves only the inner loop, so when
        /// several DLLs contain a matching type, the last one scanned wins. Files that fail to load
        /// are reported on the console and skipped.
        /// </summary>
        private static Type GetPluginType(String dirPath)
        {
            Type ret = null;
            if (!Directory.Exists(dirPath))
            {
                return null;
            }

            string[] files = Directory.GetFiles(dirPath, "*.dll");
            foreach (string file in files)
            {
                try
                {
                    AssemblyName an = AssemblyName.GetAssemblyName(file);
                    Assembly assembly = Assembly.Load(an);
                    if (assembly != null)
                    {
                        Type[] types = assembly.GetTypes();
                        foreach (Type type in types)
                        {
                            if (type.GetInterface(typeof(LedEnclosurePlugin).FullName) != null)
                            {
                                ret = type;
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            return ret;
        }

        public bool Blink(BlinkState state, byte bus, byte device, byte function)
        {
            bool ret = false;

            if (mPlugin == null)
            {
                return false;
            }

            // The timer starts before the plugin call, so it still runs if this Blink fails or
            // throws.
            if (state == BlinkState.Locate)
            {
                StartLocateTimer(bus, device, function);
            }

            // Plugin exceptions are logged, and the method then reports false.
            try
            {
                ret = mPlugin.Blink(state, bus, device, function);
            }
            catch (Exception ex)
            {
                mLog.ErrorNoLocalize(ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// A repeated Locate on the same slot restarts the countdown, because Stop followed by
        /// Start resets the full interval.
        /// </summary>
        private void StartLocateTimer(byte bus, byte device, byte function)
        {
            LedLocateTimer timer = GetTimer(bus, device, function);
            if (timer == null)
            {
                timer = new LedLocateTimer(mPlugin, mLog, mLocateTimeout, bus, device, function);
                mTimerList.Add(timer);
            }
            else
            {
                timer.Stop();
            }
            timer.Start();
        }

        /// <summary>
        /// Linear search over every timer created so far; null means this slot has never been
        /// located.
        /// </summary>
        private LedLocateTimer GetTimer(byte bus, byte device, byte function)
        {
            foreach (LedLocateTimer timer in mTimerList)
            {
                if (timer.Equal(bus, device, function))
                {
                    return timer;
                }
            }

            return null;
        }
    }
}

// Stand-in for an enclosure maker's LED plug-in, a device this machine lacks: it lights no LED
// and appends each request to EnclosurePlugin.log beside its assembly.
using System.Globalization;
using System.IO;
using IAStorEnclosurePlugin;

namespace EnclosurePlugin
{
    public class EnclosurePlugin : LedEnclosurePlugin
    {
        private static readonly object mLock = new object();

        public string Name
        {
            get { return "Stand-in enclosure"; }
        }

        public bool Blink(BlinkState state, byte bus, byte device, byte function)
        {
            string log = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "EnclosurePlugin.log");
            lock (mLock)
                File.AppendAllText(log, string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}\n", state, bus, device, function));
            return true;
        }
    }
}

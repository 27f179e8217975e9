/*
 * Event arguments that carry the disk affected by an LED event and turn its raw numeric LED state
 * into a BlinkState. The constructor passes severity and data to the base class, then converts
 * endDevice.LedState through ConvertLedState. ForceLedNormalState can later overwrite that result
 * with None.
 */
using IAStorEnclosurePlugin;
using PSI;
using System;

namespace IAStorUtil.Events
{
    public class LedEventArgs : BaseEventArgs
    {
        public BlinkState? LedBlinkState { get; private set; }
        public EndDeviceData AffectedDisk { get; }

        /// <summary>
        /// Raw LED codes numbered 0 to 3; ConvertLedState maps each one to a single BlinkState.
        /// </summary>
        enum LedEvent : int
        {
            LedOffEvent = 0,
            PingToLocateEvent,
            DiskFailureEvent,
            RebuildEvent
        }

        public LedEventArgs(EventSeverity severity, PsiSystemDataModel data, EndDeviceData endDevice)
            : base(severity, data)
        {
            AffectedDisk = endDevice;

            // With no end device, LedBlinkState keeps its default of null.
            if (endDevice != null)
            {
                if (endDevice.LedState == null)
                {
                    LedBlinkState = null;
                }
                else
                {
                    LedBlinkState = ConvertLedState(endDevice.LedState);
                }
            }
            else
            {
                Console.WriteLine("No end device info.");
            }
        }

        public void ForceLedNormalState()
        {
            LedBlinkState = BlinkState.None;
        }

        private static BlinkState? ConvertLedState(uint? ledState)
        {
            if (ledState == null)
            {
                Console.WriteLine("No led state.");
                return null;
            }

            // Rejecting values above int.MaxValue keeps the int casts below from wrapping to a
            // negative number.
            if (ledState.Value > int.MaxValue)
            {
                Console.WriteLine("Invalid led state.");
                return null;
            }

            // Codes outside 0 to 3 give null: for example, 2 maps to Failure but 7 maps to null.
            if (!Enum.IsDefined(typeof(LedEvent), (int)ledState.Value))
            {
                return null;
            }

            switch ((LedEvent)ledState.Value)
            {
                case LedEvent.LedOffEvent:
                    return BlinkState.None;
                case LedEvent.PingToLocateEvent:
                    return BlinkState.Locate;
                case LedEvent.DiskFailureEvent:
                    return BlinkState.Failure;
                case LedEvent.RebuildEvent:
                    return BlinkState.Rebuild;
            }
            return null;
        }
    }
}

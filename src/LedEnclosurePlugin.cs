namespace IAStorEnclosurePlugin
{
    /// <summary>
    /// Light patterns an enclosure slot's LED can show.
    /// </summary>
    public enum BlinkState
    {
        None,
        Locate,
        LocateOff,
        Failure,
        Rebuild
    }

    /// <summary>
    /// Contract of an enclosure maker's LED plug-in; LedEnclosure loads the first type in the
    /// plug-in folder that implements it.
    /// </summary>
    public interface LedEnclosurePlugin
    {
        string Name { get; }

        /// <summary>
        /// Sets the LED of the slot at the given PCI bus, device and function.
        /// </summary>
        bool Blink(BlinkState state, byte bus, byte device, byte function);
    }
}

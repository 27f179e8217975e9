using PSI;

namespace IAStorUtil.Events
{
    /// <summary>
    /// Enumeration for specifying types of EnclosureEvents
    /// </summary>
    public enum EnclosureEventType
    {
        /// <summary>
        /// Explicit zero keeps the default value of this type equal to EnclosureAdded.
        /// </summary>
        EnclosureAdded = 0,
        EnclosureRemoved
    };

    /// <summary>
    /// Enclosure event class
    /// </summary>
    public class EnclosureEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Gets the Enclosure event type.
        /// </summary>
        /// <value>
        /// The type of the event.
        /// </value>
        public EnclosureEventType EventType
        {
            // Set only by the constructor, so the type is fixed for the life of the event.
            get;
            private set;
        }

        /// <summary>
        /// Gets the data that the event is about.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public EnclosureData EnclosureData
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnclosureEventArgs"/> class.
        /// </summary>
        /// <param name="severity">The severity.</param>
        /// <param name="data">The data.</param>
        /// <param name="type">The type.</param>
        /// <param name="enclosure">The enclosure.</param>
        public EnclosureEventArgs(EventSeverity severity, PsiSystemDataModel data, EnclosureEventType type, EnclosureData enclosure)
            : base(severity, data)
        {
            // Enclosure is stored as passed with no null check, so handlers may get null.
            EventType = type;
            EnclosureData = enclosure;
        }
    }
}

/*
 * Dump origins; the Description attributes give lowercase text for UI and Service.
 */
using System.ComponentModel;

namespace IAStorUtil
{
    public enum DumpSource
    {
        None,
        [Description("ui")] UI,
        [Description("service")] Service
    }
}

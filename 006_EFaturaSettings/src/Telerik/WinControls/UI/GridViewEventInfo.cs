/*
 * Immutable description of an event kind: its KnownEvents id, its GridEventType, its dispatch mode
 * and a critical flag. Fields are set only in the constructors and exposed through getters alone,
 * so no copy of the struct can change after it is built.
 */
using System;
using System.Runtime.InteropServices;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public struct GridViewEventInfo
    {
        KnownEvents id;
        GridEventDispatchMode dispatchMode;
        GridEventType type;
        bool critical;

        /// <summary>
        /// Shorthand for a non-critical event, which forwards with critical set to false.
        /// </summary>
        public GridViewEventInfo(KnownEvents id, GridEventType type, GridEventDispatchMode dispatchMode)
            : this(id, type, dispatchMode, false)
        {
        }

        public GridViewEventInfo(KnownEvents id, GridEventType type, GridEventDispatchMode dispatchMode, bool critical)
        {
            this.id = id;
            this.type = type;
            this.dispatchMode = dispatchMode;
            this.critical = critical;
        }

        public KnownEvents Id
        {
            get
            {
                return this.id;
            }
        }

        public GridEventType Type
        {
            get
            {
                return this.type;
            }
        }

        public GridEventDispatchMode DispatchMode
        {
            get
            {
                return this.dispatchMode;
            }
        }

        public bool Critical
        {
            get
            {
                return this.critical;
            }
        }
    }
}

// Stand-in for the Tekla Structures plug-in API (not the real product): the base class of a
// connection plug-in. The host (here: a test or the ConnectionHost example) sets Primary and
// Secondaries from the parts the user picked, then calls Run.
using System;
using System.Collections.Generic;

namespace Tekla.Structures.Plugins
{
    public abstract class ConnectionBase
    {
        /// <summary>
        /// How many secondary parts the connection takes.
        /// </summary>
        public enum SecondaryType
        {
            SECONDARYTYPE_ONE = 1,
        }

        /// <summary>
        /// The primary part picked by the user.
        /// </summary>
        public Identifier Primary { get; set; }

        /// <summary>
        /// The secondary parts picked by the user.
        /// </summary>
        public List<Identifier> Secondaries { get; set; } = new List<Identifier>();

        /// <summary>
        /// Creates the connection's objects; false marks the connection as failed.
        /// </summary>
        public abstract bool Run();

        /// <summary>
        /// True when the host left the field unset (no attribute of that name was given).
        /// </summary>
        public bool IsDefaultValue(int value)
        {
            return value == int.MinValue;
        }

        public bool IsDefaultValue(double value)
        {
            return value == int.MinValue;
        }

        public bool IsDefaultValue(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}

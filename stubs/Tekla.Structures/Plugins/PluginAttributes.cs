// Stand-in for the Tekla Structures plug-in API (not the real product): the attributes with which a
// plug-in class and its input data describe themselves to the host, which reads them by reflection.
using System;

namespace Tekla.Structures.Plugins
{
    /// <summary>
    /// The plug-in's name, under which the host lists it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
        public PluginAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The full type name of the dialog that edits the plug-in's attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginUserInterfaceAttribute : Attribute
    {
        public PluginUserInterfaceAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SecondaryTypeAttribute : Attribute
    {
        public SecondaryTypeAttribute(ConnectionBase.SecondaryType type)
        {
            Type = type;
        }

        public ConnectionBase.SecondaryType Type { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PositionTypeAttribute : Attribute
    {
        public PositionTypeAttribute(PositionTypeEnum type)
        {
            Type = type;
        }

        public PositionTypeEnum Type { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AutoDirectionTypeAttribute : Attribute
    {
        public AutoDirectionTypeAttribute(AutoDirectionTypeEnum type)
        {
            Type = type;
        }

        public AutoDirectionTypeEnum Type { get; private set; }
    }

    /// <summary>
    /// The connection attribute whose value the host copies into the field before each run.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StructuresFieldAttribute : Attribute
    {
        public StructuresFieldAttribute(string attributeName)
        {
            AttributeName = attributeName;
        }

        public string AttributeName { get; private set; }
    }
}

// Replacement for the host SDK's small utilities: enum descriptions and lazily made singletons.
using System;
using System.ComponentModel;

namespace Nova.SampleFrameWork.Utilities
{
    public static class EnumExtension
    {
        /// <summary>
        /// The text of the member's [Description], or the member's name when it has none.
        /// </summary>
        public static string Description(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}

namespace Singleton
{
    /// <summary>
    /// One instance of T, made on first use.
    /// </summary>
    public class NormalSingleton<T> where T : new()
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get { return instance.Value; }
        }
    }
}

namespace Nova.SampleFrameWork.Common
{
    /// <summary>
    /// The same singleton under the SDK's other namespace.
    /// </summary>
    public class NormalSingleton<T> : Singleton.NormalSingleton<T> where T : new()
    {
    }
}

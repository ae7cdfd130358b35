// Stand-in for GameFramework's core: its exception, enum descriptions, Utility, Version, the reference pool, variables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameFramework
{
    public class GameFrameworkException : Exception
    {
        public GameFrameworkException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
        }
    }

    public static class Utility
    {
        public static class Text
        {
            public static string Format(string format, object arg0)
            {
                return string.Format(format, arg0);
            }
        }

        public static class Converter
        {
            public static string GetString(byte[] value)
            {
                return Encoding.UTF8.GetString(value);
            }
        }

        public static class Path
        {
            /// <summary>
            /// Backslashes become slashes, so the same path works on every platform and in URIs.
            /// </summary>
            public static string GetRegularPath(string path)
            {
                return path == null ? null : path.Replace('\\', '/');
            }
        }
    }

    public static class Version
    {
        private static string s_GameVersion = "1.0.0";

        /// <summary>
        /// The application's version; UGF's base component sets it from its settings.
        /// </summary>
        public static string GameVersion
        {
            get { return s_GameVersion; }
            internal set { s_GameVersion = value; }
        }
    }

    public interface IReference
    {
        void Clear();
    }

    /// <summary>
    /// Keeps released instances per type and hands them out again before making new ones.
    /// </summary>
    public static class ReferencePool
    {
        private static readonly Dictionary<Type, Queue<IReference>> s_Unused = new Dictionary<Type, Queue<IReference>>();

        public static T Acquire<T>() where T : class, IReference, new()
        {
            lock (s_Unused)
            {
                Queue<IReference> queue;
                if (s_Unused.TryGetValue(typeof(T), out queue) && queue.Count > 0)
                {
                    return (T)queue.Dequeue();
                }
            }
            return new T();
        }

        public static void Release(IReference reference)
        {
            reference.Clear();
            lock (s_Unused)
            {
                Queue<IReference> queue;
                if (!s_Unused.TryGetValue(reference.GetType(), out queue))
                {
                    queue = new Queue<IReference>();
                    s_Unused.Add(reference.GetType(), queue);
                }
                if (queue.Contains(reference))
                {
                    throw new GameFrameworkException("The reference has been released.");
                }
                queue.Enqueue(reference);
            }
        }
    }

    public abstract class Variable
    {
    }

    public abstract class Variable<T> : Variable
    {
        public T Value { get; set; }
    }

    public static class BinaryExtension
    {
        /// <summary>
        /// Reads an int written seven bits a byte, low bits first, the high bit of each byte
        /// telling that another byte follows (as the binary data tables store numbers).
        /// </summary>
        public static int Read7BitEncodedInt32(this BinaryReader binaryReader)
        {
            int value = 0;
            int shift = 0;
            byte b;
            do
            {
                if (shift >= 35)
                {
                    throw new GameFrameworkException("7 bit encoded int is invalid.");
                }
                b = binaryReader.ReadByte();
                value |= (b & 0x7f) << shift;
                shift += 7;
            }
            while ((b & 0x80) != 0);
            return value;
        }
    }
}

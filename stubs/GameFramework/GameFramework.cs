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

            /// <summary>
            /// The lines of a text config or data table with their 1-based numbers, without a
            /// trailing '\r'; blank lines and lines starting with '#' are skipped.
            /// </summary>
            internal static IEnumerable<(int Number, string Line)> GetDataLines(string text)
            {
                string[] lines = text.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd('\r');
                    if (line.Trim().Length == 0 || line[0] == '#')
                    {
                        continue;
                    }
                    yield return (i + 1, line);
                }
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
            Queue<IReference> queue;
            if (s_Unused.TryGetValue(typeof(T), out queue) && queue.Count > 0)
            {
                return (T)queue.Dequeue();
            }
            return new T();
        }

        public static void Release(IReference reference)
        {
            reference.Clear();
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
            return binaryReader.Read7BitEncodedInt();
        }
    }
}

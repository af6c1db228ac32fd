// Stand-in for the BraveTo.SunBurn engine's content database: reads root/name.xnb with the
// ContentTypeReader<T> a loaded assembly defines; missing engine art comes back as a blank
// placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Audio;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Primitives;

namespace BraveTo.SunBurn.Framework.Content
{
    public abstract class ContentTypeReader
    {
        public virtual bool SupportsBackgroundLoading { get { return false; } }

        public abstract object Read(ContentBinaryReader input);

        private static readonly Dictionary<Type, Type> readerTypes = new Dictionary<Type, Type>();

        internal static ContentTypeReader For(Type targetType)
        {
            lock (readerTypes)
            {
                Type known;
                if (readerTypes.TryGetValue(targetType, out known))
                    return (ContentTypeReader)Activator.CreateInstance(known);
            }
            Type readerBase = typeof(ContentTypeReader<>).MakeGenericType(targetType);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                Type readerType = types.FirstOrDefault(t => !t.IsAbstract && readerBase.IsAssignableFrom(t));
                if (readerType != null)
                {
                    lock (readerTypes) readerTypes[targetType] = readerType;
                    return (ContentTypeReader)Activator.CreateInstance(readerType);
                }
            }
            return null;
        }
    }

    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
    }

    public class ContentBinaryReader : BinaryReader
    {
        public ContentBinaryReader(Stream input) : base(input) { }
    }

    /// <summary>
    /// A plain binary reader. ReadObject reads plain values (numbers, strings, TimeSpan as ticks,
    /// matrices, lists after an Int32 count), else uses the reader registered for the type.
    /// </summary>
    public class XnbFormatReader : ContentBinaryReader
    {
        public XnbFormatReader(Stream input) : base(input) { }

        public Matrix ReadMatrix()
        {
            return new Matrix
            {
                M11 = ReadSingle(), M12 = ReadSingle(), M13 = ReadSingle(), M14 = ReadSingle(),
                M21 = ReadSingle(), M22 = ReadSingle(), M23 = ReadSingle(), M24 = ReadSingle(),
                M31 = ReadSingle(), M32 = ReadSingle(), M33 = ReadSingle(), M34 = ReadSingle(),
                M41 = ReadSingle(), M42 = ReadSingle(), M43 = ReadSingle(), M44 = ReadSingle()
            };
        }

        public T ReadObject<T>()
        {
            return (T)ReadObject(typeof(T));
        }

        private object ReadObject(Type type)
        {
            if (type == typeof(int)) return ReadInt32();
            if (type == typeof(float)) return ReadSingle();
            if (type == typeof(double)) return ReadDouble();
            if (type == typeof(bool)) return ReadBoolean();
            if (type == typeof(string)) return ReadString();
            if (type == typeof(TimeSpan)) return new TimeSpan(ReadInt64());
            if (type == typeof(Matrix)) return ReadMatrix();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                int count = ReadInt32();
                IList list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                    list.Add(ReadObject(type.GetGenericArguments()[0]));
                return list;
            }
            ContentTypeReader reader = ContentTypeReader.For(type);
            if (reader != null) return reader.Read(this);
            throw new InvalidDataException("No content reader for " + type.Name);
        }
    }

    public class ContentDatabase
    {
        private static readonly Dictionary<Type, Func<object>> placeholders = new Dictionary<Type, Func<object>>
        {
            { typeof(Texture2D), () => new Texture2D(1, 1) },
            { typeof(Model), () => new Model() },
            { typeof(Font), () => new Font() },
            { typeof(SoundEffect), () => new SoundEffect() },
            { typeof(Scene), () => new Scene() },
            { typeof(SceneEnvironment), () => new SceneEnvironment() },
            { typeof(ContentRepository), () => new ContentRepository() },
        };

        private readonly string rootDirectory;

        public ContentDatabase(string rootDirectory)
        {
            this.rootDirectory = rootDirectory;
        }

        public T Load<T>(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, rootDirectory,
                assetName.Replace('\\', '/') + ".xnb");
            if (!File.Exists(path))
            {
                Func<object> placeholder;
                if (placeholders.TryGetValue(typeof(T), out placeholder))
                    return (T)placeholder();
                throw new FileNotFoundException("Content not found: " + assetName, path);
            }

            ContentTypeReader reader = ContentTypeReader.For(typeof(T));
            if (reader == null)
                throw new InvalidDataException("No content reader for " + typeof(T).Name);
            // The asset's value is read from the first byte of the file. An XNA .xnb file starts
            // with a header and a list of type readers, and this stub neither reads nor checks
            // them; the reader is chosen from T alone.
            using (var input = new XnbFormatReader(File.OpenRead(path)))
            {
                return (T)reader.Read(input);
            }
        }

        /// <summary>
        /// Nothing is released here, because Load keeps no cache and builds a new object on every
        /// call. An XNA content manager's Unload disposes the assets it has loaded.
        /// </summary>
        public void Unload()
        {
        }
    }
}

// Stand-in for the Windows Shell (Shell.Application), which machines off Windows lack. It is
// compiled in only there, and registers itself under the Shell's class ID so that the program's
// own Type.GetTypeFromCLSID and Activator.CreateInstance create it. It reads folders and files
// from the file system and a photo's date taken from its EXIF data. As at Windows' default
// setting, a file's name is shown without its extension.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Shell32
{
    class ShellApplication : Shell
    {
        [ModuleInitializer]
        internal static void Register()
        {
            // Mono looks a class ID up here before it makes a COM type for it.
            FieldInfo field = typeof(Type).Assembly.GetType("System.RuntimeType").GetField("clsid_types", BindingFlags.NonPublic | BindingFlags.Static);
            Dictionary<Guid, Type> types = (Dictionary<Guid, Type>)field.GetValue(null) ?? new Dictionary<Guid, Type>();
            types[new Guid("13709620-C279-11CE-A49E-444553540000")] = typeof(ShellApplication);
            field.SetValue(null, types);
        }

        public Folder NameSpace(object vDir)
        {
            string dir = vDir as string;
            return System.IO.Directory.Exists(dir) ? new ShellFolder(Path.GetFullPath(dir)) : null;
        }
    }

    class ShellFolder : Folder, FolderItems
    {
        private readonly string dir;

        public ShellFolder(string dir)
        {
            this.dir = dir;
        }

        public FolderItems Items()
        {
            return this;
        }

        public IEnumerator GetEnumerator()
        {
            return System.IO.Directory.GetFileSystemEntries(dir).Select(path => new ShellFolderItem(path)).GetEnumerator();
        }

        public string GetDetailsOf(object vItem, int iColumn)
        {
            if (vItem == null)
            {
                return iColumn switch { 0 => "Name", 1 => "Size", 4 => "Date created", 12 => "Date taken", 179 => "Path", _ => "" };
            }

            ShellFolderItem item = (ShellFolderItem)vItem;
            return iColumn switch
            {
                0 => item.IsFolder ? Path.GetFileName(item.Path) : Path.GetFileNameWithoutExtension(item.Path),
                1 => item.IsFolder ? "" : (new FileInfo(item.Path).Length + 1023) / 1024 + " KB",
                4 => Marked(File.GetCreationTime(item.Path)),
                12 => DateTaken(item.Path),
                179 => item.Path,
                _ => ""
            };
        }

        private static string DateTaken(string path)
        {
            try
            {
                ExifSubIfdDirectory exif = ImageMetadataReader.ReadMetadata(path).OfType<ExifSubIfdDirectory>().FirstOrDefault();
                if (exif == null || !exif.TryGetDateTime(ExifDirectoryBase.TagDateTimeOriginal, out DateTime taken))
                {
                    return "";
                }

                return Marked(taken);
            }
            catch (ImageProcessingException)
            {
                return "";
            }
        }

        /// <summary>
        /// The Shell marks each part of a date, and the time, with invisible direction marks.
        /// </summary>
        private static string Marked(DateTime date)
        {
            return "\u200E" + date.ToString("d").Replace("/", "/\u200E") + " \u200F\u200E" + date.ToString("t");
        }
    }

    class ShellFolderItem : FolderItem2
    {
        public ShellFolderItem(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public bool IsFolder
        {
            get { return System.IO.Directory.Exists(Path); }
        }
    }
}

/*
 * Reads one file's name, path, size, creation date and taken date from numbered Shell detail
 * columns of its containing Folder, and turns a date into a year\month folder name for
 * FileAnalyzer. The taken date wins when one was parsed, otherwise the creation date is used.
 * getAllProperties is a separate console dump of every column header and value for a fixed
 * directory.
 */
using System;
using System.Collections.Generic;
using Shell32;

namespace com.his.mediaFileOrganizer
{
    class MediaProperties
    {
        private string currentPath;
        private string fileName;
        private string size;
        private DateTime createdOn;
        private DateTime takenOn;

        public String Name
        {
            get { return fileName; }
        }

        public String Size
        {
            get { return size; }
        }

        public DateTime CreatedOn
        {
            get { return createdOn; }
        }

        public DateTime TakenOn
        {
            get { return takenOn; }
        }

        public String Path
        {
            get { return currentPath; }
        }

        public String TargetFolderPath
        {
            get
            {
                String folder = string.Empty;
                // takenOn keeps its default of MinValue when column 12 is empty, and TryParse
                // leaves createdOn at MinValue on failure, which gives 1\Jan. A taken date of 26
                // September 2013 gives 2013\Sep under an English culture.
                if (DateTime.MinValue != takenOn)
                {
                    folder = takenOn.Year + @"\" + takenOn.ToString("MMM");
                }
                else
                {
                    folder = createdOn.Year + @"\" + createdOn.ToString("MMM");
                }

                return folder;
            }
        }

        public MediaProperties(ref Folder folder, FolderItem2 item)
        {
            fileName = System.IO.Path.GetFileName(folder.GetDetailsOf(item, 179));
            currentPath = folder.GetDetailsOf(item, 179);
            size = folder.GetDetailsOf(item, 1);
            // U+200E and U+200F are stripped first so that directional marks in the column text
            // don't make TryParse fail.
            DateTime.TryParse(folder.GetDetailsOf(item, 4).Replace("\u200E", "").Replace("\u200F", ""), out createdOn);
            String takenOnString = folder.GetDetailsOf(item, 12);
            if ("" != takenOnString)
            {
                string[] tmpDateAndTime = takenOnString.Split(' ');
                string[] tmpDate = tmpDateAndTime[0].Split('/');
                // Each date part loses its first character and the time text loses its first two,
                // so a4/b5/c2013 xy10:30 AM becomes 4/5/2013 10:30 AM. If Remove, indexing or
                // DateTime.Parse throws here, the constructor ends and Analyze skips the file.
                String date = tmpDate[0].Remove(0, 1) + "/" + tmpDate[1].Remove(0, 1) + "/" + tmpDate[2].Remove(0, 1);
                String time = String.Join(" ", tmpDateAndTime, 1, tmpDateAndTime.Length - 1).Remove(0,2);
                takenOn = DateTime.Parse(date + " " + time);
            }
        }

        public List<string> getAllProperties()
        {
            List<string> mediaProperties = new List<string>();
            Shell shl = (Shell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000")));
            String dirName = @"D:\Media\iPad\2013-09-26 ipad";
            Folder shellFolder = shl.NameSpace(dirName);

            // Header names are read with a null item until the first empty one, capped at
            // short.MaxValue columns.
            for (int i = 0; i < short.MaxValue; i++)
            {
                string detail = shellFolder.GetDetailsOf(null, i);
                if (string.IsNullOrEmpty(detail))
                {
                    break;
                }

                mediaProperties.Add(detail);
            }

            foreach (FolderItem2 File in shellFolder.Items())
            {
                for (int i = 0; i < mediaProperties.Count; i++)
                {
                    Console.WriteLine("{0}\t{1}: {2}", i, mediaProperties[i], shellFolder.GetDetailsOf(File, i));
                }
                Console.WriteLine("-----------------------------------------------------");
            }

            return mediaProperties;
        }
    }
}

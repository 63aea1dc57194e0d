/*
 * Recursively walks a source directory and moves every file into a year and month subfolder of the
 * target directory. The date comes from MediaProperties, which reads it through the Shell Folder
 * of the directory being walked. Files in a directory are handled before its subdirectories are
 * entered. A failure on one file is printed and that file is skipped, while a failure at directory
 * level abandons that directory and its subtree.
 */
using System;
using Shell32;
using System.IO;

namespace com.his.mediaFileOrganizer
{
    class FileAnalyzer
    {
        string targetFolder;

        public FileAnalyzer(string targetFolder)
        {
            this.targetFolder = targetFolder;
        }

        public void Analyze(string folder)
        {
            try
            {
                Shell shl = (Shell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("13709620-C279-11CE-A49E-444553540000")));
                Folder shellFolder = shl.NameSpace(folder);

                foreach (FolderItem2 File in shellFolder.Items())
                {
                    try
                    {
                        if (File.IsFolder == false)
                        {
                            MediaProperties fileProperties = new MediaProperties(ref shellFolder, File);

                            // With a target of D:\Out and a path of 2013\Sep this gives
                            // D:\Out\2013\Sep, and CreateDirectory also builds a missing year
                            // level.
                            string newTargetFolder = targetFolder + @"\" + fileProperties.TargetFolderPath;
                            if (Directory.Exists(newTargetFolder) == false)
                            {
                                Directory.CreateDirectory(newTargetFolder);
                            }

                            // File.Move throws when a file of that name already exists at the
                            // destination, and the inner catch then leaves the file where it was.
                            System.IO.File.Move(fileProperties.Path, newTargetFolder + @"\" + fileProperties.Name);

                            Console.WriteLine(DateTime.Now.ToString() + "\t{0}\t{1}\t{2}\t{3}", fileProperties.Name, fileProperties.CreatedOn, fileProperties.TakenOn, newTargetFolder);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }

                DirectoryInfo[] myDirs = new DirectoryInfo(folder).GetDirectories();

                for (int i = 0; i < myDirs.Length; i++)
                {
                    Analyze(myDirs[i].FullName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}

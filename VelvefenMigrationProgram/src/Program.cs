/*
 * Backs up an installed recorder's user data ahead of a migration. Main finds the install folder
 * through the registry, and backupOldVersion confirms the executable is there and reads its file
 * version. It then copies the History and Schedule folders from roaming application data into a
 * VelvefenBackup folder, and passes the version to copyUserConfiguration to find the matching
 * user.config. Progress and errors are written to the console, and exceptions are caught and
 * printed rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Velvefen.Migration.Program{
    class Program{
        static void Main(string[] args){
            try{
                // The key is opened read-only. If it is absent from this path, the Wow6432Node
                // path is tried next, covering a 32-bit install seen from a 64-bit process.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galsavan Technologies\Velvefen Streaming Media Recorder", false);
                if (key == null){
                    key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Galsavan Technologies\Velvefen Streaming Media Recorder", false);
                }
                if (key != null){
                    // A missing InstallDir value yields the empty default, which the length check
                    // below skips without printing anything. A value that is not a string makes
                    // the cast throw, and the outer catch prints that exception.
                    string installDir = (string)key.GetValue("InstallDir", string.Empty);
                    if (installDir.Length > 0){
                        Console.WriteLine(String.Format("Install folder is {0}", installDir));
                        if (Directory.Exists(installDir)){
                            backupOldVersion(installDir);
                        }
                        else{
                            Console.WriteLine(String.Format("Install folder does not exist"));
                        }
                    }
                }
                else{
                    Console.WriteLine("Velvefen is not installed - no registry key");
                }
            }
            catch (System.Exception e){
                // Any exception not handled further down ends here, and only its message is shown.
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Copies src into dst recursively, overwriting existing files. At each level it handles
        /// subfolders before files: src\A\x.txt is copied into a newly created dst\A before
        /// src\y.txt reaches dst. An exception stops the copy partway, and files already copied
        /// stay in place.
        /// </summary>
        static void copyDirectory(string src,string dst){
            if (!Directory.Exists(dst)){
                Console.WriteLine(String.Format("Creating {0}", dst));
                Directory.CreateDirectory(dst);
            }
            string[] folders = Directory.GetDirectories(src);
            foreach (string folder in folders){
                string name = Path.GetFileName(folder);
                copyDirectory(folder, Path.Combine(dst, name));
            }
            string[] files = Directory.GetFiles(src);
            foreach (string file in files){
                string name = Path.GetFileName(file);
                Console.WriteLine(String.Format("Copying {0} to {1}", file, Path.Combine(dst, name)));
                File.Copy(file, Path.Combine(dst, name), true);
            }
        }

        static void backupOldVersion(string installDir){
            string exePath = Path.Combine(installDir, "jsmrp.exe");
            if (File.Exists(exePath)){
                // Get exe version
                FileVersionInfo fv = FileVersionInfo.GetVersionInfo(exePath);
                Console.WriteLine(String.Format("{0} version number is {1}",exePath,fv.FileVersion));
                // Create a folder in appdata to back it up to
                string backupFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VelvefenBackup");
                if (!Directory.Exists(backupFolder)){
                    Console.WriteLine(String.Format("Creating {0}", backupFolder));
                    Directory.CreateDirectory(backupFolder);
                }
                // data is saved in appdata/Velvefen
                string appDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Velvefen");
                if (Directory.Exists(appDataFolder)){
                    string historyFolder = Path.Combine(appDataFolder, "History");
                    string scheduleFolder = Path.Combine(appDataFolder, "Schedule");
                    if (Directory.Exists(historyFolder)){
                        // Each folder copy has its own try, so a failure while copying History
                        // still lets Schedule be attempted.
                        try{
                            copyDirectory(historyFolder,Path.Combine(backupFolder, "History"));
                        }
                        catch (System.Exception e){
                            Console.WriteLine(e.Message);
                        }
                    }
                    else{
                        Console.WriteLine(String.Format("{0} doesnt exist",historyFolder));
                    }
                    if (Directory.Exists(scheduleFolder)){
                        try{
                            copyDirectory(scheduleFolder, Path.Combine(backupFolder, "Schedule"));
                        }
                        catch (System.Exception e){
                            Console.WriteLine(e.Message);
                        }
                    }
                    else{
                        Console.WriteLine(String.Format("{0} doesnt exist", scheduleFolder));
                    }
                }
                else{
                    Console.WriteLine(String.Format("{0} doesnt exist",appDataFolder));
                }
                // this is where user settings are saved in win7
                copyUserConfiguration(fv.FileVersion, "Velvefen_Pty_Ltd",backupFolder);
                // this is where user settings are saved in xp
                copyUserConfiguration(fv.FileVersion, "Velvefen_Technologies_Pty_L",backupFolder);
            }
            else{
                Console.WriteLine(String.Format("{0} does not exist",exePath));
            }

        }
        /// <summary>
        /// Looks under LocalApplicationData\folder for subfolders whose names begin with jsmrp.exe.
        /// In each of those it looks for a subfolder named exactly version, and copies the
        /// user.config found there to the top of backupFolder.
        /// </summary>
        static void copyUserConfiguration(string version, string folder,string backupFolder){
            string userConfigPath;
            string[] ProgramFolders;
            string[] VersionFolders;
            string destPath;

            // Save user's config file
            userConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), folder);
            if (Directory.Exists(userConfigPath)){
                ProgramFolders = Directory.GetDirectories(userConfigPath);
                foreach (string ProgramFolder in ProgramFolders){
                    // This is a prefix match, so any folder whose name begins with jsmrp.exe
                    // qualifies, whatever follows it.
                    if (Path.GetFileName(ProgramFolder).StartsWith("jsmrp.exe")){
                        VersionFolders = Directory.GetDirectories(ProgramFolder);
                        foreach (string VersionFolder in VersionFolders){
                            if (Path.GetFileName(VersionFolder).Equals(version)){
                                string sourcePath = Path.Combine(VersionFolder, "user.config");
                                if (File.Exists(sourcePath)){
                                    try{
                                        destPath = Path.Combine(backupFolder, "user.config");
                                        Console.WriteLine(String.Format("copying {0} to {1}", sourcePath, destPath));
                                        File.Copy(sourcePath, destPath, true);
                                    }
                                    catch (System.Exception e){
                                        Console.WriteLine(e.Message);
                                    }
                                }
                                else{
                                    Console.WriteLine(String.Format("{0} doesnt exist",sourcePath));
                                }
                                // Stops scanning this program folder's version folders after the
                                // first name match, whether or not user.config existed. Other
                                // jsmrp.exe folders are still scanned, and a later match
                                // overwrites the earlier copy.
                                break;
                            }
                        }
                    }
                    else{
                        Console.WriteLine(String.Format("{0} doesnt start with jsmrp.exe",ProgramFolder));
                    }
                }
            }
            else{
                Console.WriteLine(String.Format("{0} doesnt exist",userConfigPath));
            }
        }
    }
}

/*
 * Runs the built migration program under mono as a child process, pointing it at a temporary HOME
 * and at a temporary registry hive that this test process shares through MONO_REGISTRY_PATH. Each
 * test instance builds a fresh home holding a History file, then optionally writes the InstallDir
 * registry value and copies in a jsmrp.exe. It then runs the program and checks either the copied
 * backup files or the printed report. Dispose removes the registry tree and the home folder so
 * that no test sees another's state.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Runs the built migration program as a child process with its own HOME and registry hive.
/// </summary>
public class MigrationProgramTests : IDisposable {
    private const string KeyPath = @"SOFTWARE\Galsavan Technologies\Velvefen Streaming Media Recorder";
    // Mono reads MONO_REGISTRY_PATH once per process, so this process and the program share one hive.
    private static readonly string hive = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string installDir;
    private readonly string appData;
    private readonly string backup;

    static MigrationProgramTests() {
        // Setting this in the static constructor puts the variable in place before any Registry
        // call in this class, and child processes started by RunMono inherit it.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", hive);
    }

    public MigrationProgramTests() {
        installDir = Path.Combine(home, "install");
        appData = Path.Combine(home, ".config");
        backup = Path.Combine(appData, "VelvefenBackup");
        // Every test gets real History data, so the cases that expect no backup show that nothing
        // was copied even though there was something to copy.
        WriteFile(Path.Combine(appData, "Velvefen", "History", "2026", "show.xml"), "history");
    }

    public void Dispose() {
        // Deleting the whole SOFTWARE tree clears both the plain key and the Wow6432Node key;
        // passing false means no error when neither exists.
        Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
        Directory.Delete(home, true);
    }

    private static void WriteFile(string path, string text) {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    private void SetInstallDir(string keyPath) {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath)) {
            key.SetValue("InstallDir", installDir);
        }
    }

    /// <summary>
    /// Copies an assembly in as jsmrp.exe and returns its file version, which names the settings folder.
    /// </summary>
    private string InstallExe() {
        string exe = Path.Combine(installDir, "jsmrp.exe");
        Directory.CreateDirectory(installDir);
        // Any assembly with a file version will do; that version becomes a folder name in the
        // user.config path.
        File.Copy(typeof(FactAttribute).Assembly.Location, exe);
        return FileVersionInfo.GetVersionInfo(exe).FileVersion;
    }

    /// <summary>
    /// Runs mono in the test's output folder, with HOME moved when one is given, and returns what it printed.
    /// </summary>
    internal static string RunMono(string arguments, string home = null) {
        ProcessStartInfo start = new ProcessStartInfo("mono", arguments);
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        if (home != null) start.EnvironmentVariables["HOME"] = home;
        using (Process process = Process.Start(start)) {
            // Output is read to the end before WaitForExit, so a full pipe buffer cannot block the
            // child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // A nonzero exit fails the test, so the program must exit with 0 even when it reports
            // a missing install.
            Assert.Equal(0, process.ExitCode);
            return output;
        }
    }

    private string RunProgram() {
        return RunMono("VelvefenMigrationProgram.exe", home);
    }

    [Fact]
    public void BacksUpHistoryScheduleAndUserConfig() {
        SetInstallDir(KeyPath);
        string version = InstallExe();
        WriteFile(Path.Combine(appData, "Velvefen", "Schedule", "weekly.xml"), "schedule");
        // The version folder must match what InstallExe returned for this user.config to be backed
        // up.
        WriteFile(Path.Combine(home, ".local", "share", "Velvefen_Pty_Ltd", "jsmrp.exe_Url_abc", version, "user.config"), "settings");

        RunProgram();

        Assert.Equal("history", File.ReadAllText(Path.Combine(backup, "History", "2026", "show.xml")));
        Assert.Equal("schedule", File.ReadAllText(Path.Combine(backup, "Schedule", "weekly.xml")));
        Assert.Equal("settings", File.ReadAllText(Path.Combine(backup, "user.config")));
    }

    [Fact]
    public void FindsTheWow6432KeyAndGoesOnPastMissingPieces() {
        SetInstallDir(@"SOFTWARE\Wow6432Node\Galsavan Technologies\Velvefen Streaming Media Recorder");
        InstallExe();

        string output = RunProgram();

        // The missing Schedule and settings folders are only reported, and History is still
        // copied.
        Assert.Contains(Path.Combine(appData, "Velvefen", "Schedule") + " doesnt exist", output);
        Assert.Contains(Path.Combine(home, ".local", "share", "Velvefen_Pty_Ltd") + " doesnt exist", output);
        Assert.Equal("history", File.ReadAllText(Path.Combine(backup, "History", "2026", "show.xml")));
        Assert.False(File.Exists(Path.Combine(backup, "user.config")));
    }

    /// <summary>
    /// Each case adds one more prerequisite, so the third has the key and the folder but no
    /// jsmrp.exe.
    /// </summary>
    [Theory]
    [InlineData(false, false, "Velvefen is not installed - no registry key")]
    [InlineData(true, false, "Install folder does not exist")]
    [InlineData(true, true, "jsmrp.exe does not exist")]
    public void BacksUpNothingWithoutKeyFolderOrExe(bool withKey, bool withFolder, string report) {
        if (withKey) SetInstallDir(KeyPath);
        if (withFolder) Directory.CreateDirectory(installDir);

        Assert.Contains(report, RunProgram());
        Assert.False(Directory.Exists(backup));
    }
}

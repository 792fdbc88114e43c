using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Starts the desktop program's own Main on an STA thread, and its installer through installutil.
/// </summary>
public class DesktopProgramTests {
    private static readonly string mutexName = EmbeddedResourceReader.ReadString(-2044238347);

    /// <summary>
    /// Runs Main with a timer started first, so that it ticks inside Main's message loop,
    /// and returns the forms open at the first tick; the tick closes them.
    /// </summary>
    private static Form[] RunMain() {
        Form[] open = null;
        Thread thread = new Thread(() => {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer()) {
                timer.Interval = 500;
                timer.Tick += (sender, e) => {
                    timer.Stop();
                    open = Application.OpenForms.Cast<Form>().ToArray();
                    foreach (Form form in open) form.Close();
                };
                timer.Start();
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(60000), "Main did not return");
        return open;
    }

    [Fact]
    public void StartOpensMainFormAndReleasesTheMutexWhenItCloses() {
        Form[] open = RunMain();

        Assert.IsType<MainForm>(Assert.Single(open));
        bool createNew;
        using (new Mutex(true, mutexName, out createNew)) {
            Assert.True(createNew);
        }
    }

    [Fact]
    public void SecondStartWarnsAndOpensNoMainForm() {
        Form[] open;
        bool createNew;
        using (Mutex held = new Mutex(true, mutexName, out createNew)) {
            open = RunMain();
            held.ReleaseMutex();
        }

        Form box = Assert.Single(open);
        Assert.IsNotType<MainForm>(box);
        Assert.Equal(UserMessages.AlreadyRunningCaption(), box.Text);
    }

    private static string InstallUtil(string arguments) {
        return MigrationProgramTests.RunMono("/usr/lib/mono/4.5/installutil.exe " + arguments);
    }

    [Fact]
    public void InstallUtilFindsProjectInstallerToInstallAndUninstall() {
        Assert.Contains("OnAfterInstall", InstallUtil("DesktopProgram.exe"));
        Assert.Contains("OnAfterUninstall", InstallUtil("/u DesktopProgram.exe"));
    }
}

/*
 * Starts the Windows Forms application only when no other instance holds a named mutex, and logs
 * each stage through log4net, which the assembly-level XmlConfigurator sets up.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using log4net;
using log4net.Config;

[assembly: XmlConfigurator]

/// <summary>
/// 系统入口类
/// </summary>
internal static class SingleInstanceLauncher {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SingleInstanceLauncher));

    /// <summary>
    /// 应用程序入口方法
    /// </summary>
    [System.STAThread]
    static void Main() {
        if (log.IsInfoEnabled) log.Info(EmbeddedResourceReader.ReadString(-2044238357));
        Mutex mutex = null;
        try {
            bool createNew;
            // createNew is true only when this call created the named mutex. A second process
            // opening the same name gets false and shows the warning instead.
            mutex = new Mutex(true, EmbeddedResourceReader.ReadString(-2044238347), out createNew);
            if (createNew) {
                if (log.IsInfoEnabled) log.Info(EmbeddedResourceReader.ReadString(-2044238427));
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
                if (log.IsInfoEnabled) log.Info(EmbeddedResourceReader.ReadString(-2044238453));
            } else {
                if (log.IsInfoEnabled) log.Info(EmbeddedResourceReader.ReadString(-2044238481));
                MessageBox.Show(UserMessages.AlreadyRunningText(), UserMessages.AlreadyRunningCaption(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        } catch (Exception ex) {
            // Errors are logged and not rethrown, so the closing log line below still runs.
            log.Error(ex.Message, ex);
        } finally {
            // The mutex is closed only after Application.Run returns, so the first instance holds
            // the name for its whole session.
            if (mutex != null) mutex.Close();
        }
        if (log.IsInfoEnabled) log.Info(EmbeddedResourceReader.ReadString(-2044238525));
    }
}

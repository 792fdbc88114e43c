/// <summary>
/// 主窗体
/// </summary>
internal sealed class MainForm : System.Windows.Forms.Form {
    public MainForm() {
    }
}

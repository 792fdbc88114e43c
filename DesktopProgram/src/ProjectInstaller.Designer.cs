/// <summary>
/// 安装程序的设计器部分
/// </summary>
partial class ProjectInstaller {
    /// <summary>
    /// 设计器支持所需的方法
    /// </summary>
    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
    }
}

/*
 * Installer that setup tools discover through RunInstaller(true). Its install and uninstall steps
 * pass straight to the base Installer, and it disposes the component container held in components.
 */
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;

/// <summary>
/// 此类的作用是为程序集提供自定义安装程序
/// </summary>
[System.ComponentModel.RunInstaller(true)]
public sealed partial class ProjectInstaller : System.Configuration.Install.Installer {
    private System.ComponentModel.IContainer components;

    public ProjectInstaller() {
        InitializeComponent();
    }

    /// <summary>
    /// 执行安装
    /// </summary>
    public override void Install(IDictionary savedState) {
        base.Install(savedState);
    }

    /// <summary>
    /// 执行卸载
    /// </summary>
    public override void Uninstall(IDictionary savedState) {
        base.Uninstall(savedState);
    }

    /// <summary>
    ///  释放程序使用过的所有资源
    /// </summary>
    protected override void Dispose(bool disposing) {
        // The container is released only on an explicit Dispose and only when it exists, before
        // the base class cleans up.
        if (disposing && this.components != null) {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
}

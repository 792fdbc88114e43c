using System;

/// <summary>
/// 程序集元数据特性
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Assembly)]
public sealed class AssemblyMetadataAttribute : Attribute {
    /// <summary>
    /// Both values are stored exactly as passed, with no check on the name or the version.
    /// </summary>
    private string name;
    private int version;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="targetName">名称</param>
    /// <param name="targetVersion">版本</param>
    public AssemblyMetadataAttribute(string targetName, int targetVersion) {
        this.name = targetName;
        this.version = targetVersion;
    }
}

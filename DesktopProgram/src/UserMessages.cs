/// <summary>
/// 用户提示信息
/// </summary>
internal static class UserMessages {
    /// <summary>
    /// 程序已在运行的提示
    /// </summary>
    internal static string AlreadyRunningText() {
        return "The program is already running.";
    }

    /// <summary>
    /// 提示框标题
    /// </summary>
    internal static string AlreadyRunningCaption() {
        return "Already running";
    }
}

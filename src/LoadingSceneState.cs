namespace LG
{
    /// <summary>
    /// 回到UI场景后打开的界面（CommonData.m_UIKey）
    /// </summary>
    public enum LoadingSceneState
    {
        /// <summary>
        /// Compared as an int with CommonData.m_UIKey; 1 opens the main screen.
        /// </summary>
        MainScene = 1,      //主界面
    }
}

using System;

/// <summary>
/// 任务进度（PlayerData.TaskInfoDic 的值）
/// </summary>
[Serializable]
public class TaskProgressInfo
{
}

/*
 * Kinds of data change that OS_GameManage.IsDataChange reports.
 */
public enum DataChangeType
{
    ZeroTimer,
}

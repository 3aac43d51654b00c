/// <summary>
/// 通知を受け取る側.
/// </summary>
public interface IObserver
{
    /// <summary>
    /// 通知を受け取る.
    /// </summary>
    void ReceiveNotification();
}

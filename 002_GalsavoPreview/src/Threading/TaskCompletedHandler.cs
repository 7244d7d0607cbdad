namespace Galsavo.Preview.Threading
{
    /// <summary>
    /// タスクの完了・キャンセル時に呼ばれるデリゲート
    /// </summary>
    /// <param name="param">タスクのパラメータ</param>
    /// <param name="id">タスクのID</param>
    public delegate void TaskCompletedHandler(object param, object id);
}

/*
 * Wraps a single ReleaseViewer call on the given IPageDrawProxy as a TaskBase task. The
 * constructor forwards the parameter and both callbacks to the base with -1, and OnDo makes the
 * call while ignoring param.
 */
namespace Galsavo.Preview.Threading
{
	/// <summary>
	/// D-2のハンドル解放スレッドクラスです。
	/// </summary>
	public class ViewerReleaseTask : TaskBase
	{
		public IPageDrawProxy m_pageDrawProxy;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="param">スレッド引き渡しパラメータ</param>
		/// <param name="pageDrawProxy">プロキシーインスタンス</param>
		/// <param name="completedCall">スレッド完了コールバック</param>
		/// <param name="cancelCall">スレッドキャンセルコールバック</param>
		public ViewerReleaseTask(object param
			, IPageDrawProxy pageDrawProxy
			, TaskCompletedHandler completedCall = null
			, TaskCompletedHandler cancelCall = null)
			: base(param, (int)-1, completedCall, cancelCall)
		{
			m_pageDrawProxy = pageDrawProxy;
		}

		protected override void OnDo(object param)
		{
			// The proxy is stored by the constructor and used here as is.
			m_pageDrawProxy.ReleaseViewer();
		}
	}
}

/*
 * Renders one content page to a file on a worker: TaskBase.Do runs OnDo unless the task was
 * cancelled, and OnDo hands the page number, output path and scale from Param to the draw proxy.
 * The page number is also the task id, so two tasks for the same page compare equal.
 */
using Galsavo.Preview.Imaging;

namespace Galsavo.Preview.Threading
{
    /// <summary>
    /// Task object
    /// </summary>
    /// <remarks>
    /// 内容ページ描画タスク
    /// </remarks>
    public class DrawContentsTask : TaskBase
    {
        /// <summary>
        /// 描画クラス
        /// </summary>
        public IPageDrawProxy m_pageDrawProxy = null;

        //------------------------------------
        //Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DrawContentsTask(Param param, IPageDrawProxy pageDrawProxy, TaskCompletedHandler completedCall = null, TaskCompletedHandler cancelCall = null)
            : base(param, param.PageNum, completedCall, cancelCall)
        {
            this.m_pageDrawProxy = pageDrawProxy;
        }
        //------------------------------------
        //Method
        /// <summary>
        /// 内容ページ更新タスク実行メソッド
        /// </summary>
        protected override void OnDo(object param)
        {
            // param is the Param object given to the constructor, which TaskBase stores and passes
            // back here.
            Param p = param as Param;
            this.m_pageDrawProxy.Proxy_DrawContents(p.PageNum, p.OutputPath, p.ImageScale);
        }
        //------------------------------------
        //Nested class

        /// <summary>
        /// パラメターオブジェクト
        /// </summary>
        public class Param
        {
            public int PageNum { get; set; }
            public string OutputPath { get; set; }
            public double ImageScale { get; set; }
            public object User { get; set; }
        }
    }
}

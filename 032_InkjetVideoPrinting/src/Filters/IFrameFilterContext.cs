namespace Inkjet.VideoPrinting.Filters
{
    /// <summary>
    /// 过滤上下文
    /// </summary>
    public interface IFrameFilterContext
    {
        /// <summary>
        /// 获取关于滤镜操作用到的的参数表
        /// </summary>
        /// <value>The parameter list.</value>
        EditParameterList EditParameters
        {
            // Filters read their edit parameters only through this context, never from the
            // document.
            get;
        }
    }
}

namespace Inkjet.VideoPrinting.Filters
{
    internal class FrameFilterContext : IFrameFilterContext
    {
        /// <summary>
        /// 关于画面编辑的参数列表
        /// </summary>
        EditParameterList m_filterParameterList;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameFilterContext"/> class.
        /// </summary>
        /// <param name="filterParameterList">The parameter list.</param>
        public FrameFilterContext(EditParameterList filterParameterList)
        {
            // The list is stored as given, not copied and not checked for null, so later changes
            // by the caller show through EditParameters.
            m_filterParameterList = filterParameterList;
        }

        #region IFrameFilterContext 成员

        /// <summary>
        /// 获取关于滤镜操作用到的的参数表
        /// </summary>
        /// <value>The parameter list.</value>
        public EditParameterList EditParameters
        {
            // Returns the same list instance every time, so filters that edit it affect every
            // holder of this context.
            get { return m_filterParameterList; }
        }

        #endregion
    }
}

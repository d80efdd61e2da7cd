/*
 * Base class for providers that add package info to a shared package store. Subclasses implement
 * DoLoad, and Run calls it at most once per instance.
 */
using System;

namespace Inkjet.Core.Packages
{
    /// <summary>
    /// 定义为程序提供组件的PackageProvider接口
    /// </summary>
    public abstract class PackageProvider : IPackageProvider
    {
        private readonly IPackageStore m_PackageStore;
        private bool m_IsLoaded = false;

        /// <summary>
        /// 加载该类中提供的所有组件信息
        /// </summary>
        protected abstract void DoLoad();
 
        /// <summary>
        /// 使用给定的组件容器初始化<see cref="PackageProvider"/>类的新实例
        /// </summary>
        /// <param name="packageStore">组件容器</param>
        public PackageProvider(IPackageStore packageStore)
        {
            if (packageStore == null)
            {
                // Rejecting null here means subclass code can rely on PackageStore being non-null.
                throw new ArgumentNullException("PackageStore");
            }

            m_PackageStore = packageStore;
        }

        private PackageProvider()
        {
        }

        /// <summary>
        /// 获取或设置提供器的名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 获取组件容器
        /// </summary>
        protected IPackageStore PackageStore
        {
            get
            {
                return m_PackageStore;
            }
        }

        /// <summary>
        /// 加载组件信息（只加载一次）
        /// </summary>
        public void Run()
        {
            if (!m_IsLoaded)
            {
                // The flag is set before DoLoad runs, so if DoLoad throws, later calls to Run do
                // not retry it.
                m_IsLoaded = true;
                DoLoad();
            }
        }

        public override string ToString()
        {
            // This returns a fixed text, not the Name property.
            return "PackageProvider";
        }
    }
}

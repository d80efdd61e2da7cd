using System;
using System.IO;
using System.Collections.ObjectModel;

namespace Inkjet.Core.Packages
{
    /// <summary>
    /// 组件的元数据
    /// </summary>
    [Serializable]
    public class PackageInfo
    {

        /// <summary>
        /// 初始化<see cref="PackageInfo"/>类的新实例
        /// </summary>
        public PackageInfo() : this(null, null, null, new string[0])
        { 
        }

        /// <summary>
        /// 初始化<see cref="PackageInfo"/>类的新实例
        /// </summary>
        /// <param name="name">组件的名称</param>
        /// <param name="type">组件的类型，
        /// 格式：[Inkjet.Core.Packages]Inkjet.Core.Packages.Package,Inkjet.Core</param>
        /// <param name="path">组件的路径</param>
        /// <param name="predecessors">前序组件集合</param>
        public PackageInfo(string name, string type, string path, params string[] predecessors)
        {
            // Name, type and path are stored as given; null is accepted, and the parameterless
            // constructor passes null for all three.
            Name = name;
            Type = type;
            Path = path;

            // Predecessors always starts as a new collection, so it is never null after
            // construction. Passing a null array throws NullReferenceException in the loop below.
            Predecessors = new Collection<string>();
            foreach (string predecessor in predecessors)
            {
                // Entries are copied in their given order; duplicates and nulls are kept as they
                // are.
                Predecessors.Add(predecessor);
            }
        }


        /// <summary>
        /// 初始化<see cref="PackageInfo"/>类的新实例
        /// </summary>
        /// <param name="name">组件的名称</param>
        /// <param name="type">组件的类型，
        /// 格式：[Inkjet.Core.Packages]Inkjet.Core.Packages.Package,Inkjet.Core</param>
        /// <param name="path">组件的路径</param>
        public PackageInfo(string name, string type, string path) : this(name, type, path, new string[0])
        {
        }
        
        /// <summary>
        /// 获取或设置组件的名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置组件类型
        /// 例如："Inkjet.Core.Packages.Package,Inkjet.Core"。
        /// </summary>
        public string Type
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置组件路径
        /// </summary>
        public string Path
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置组件的事前组件集合
        /// </summary>
        public Collection<string> Predecessors
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置组件的加载模式
        /// </summary>
        public LoadingMode LoadingMode
        {
            // Not set by any constructor, so it holds the enum's default value until assigned.
            get;
            set;
        }

        /// <summary>
        /// 获取或设置组件的状态
        /// </summary>
        public PackageState State
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置组件所属的类别
        /// </summary>
        public Categories[] BelongToCategories
        {
            // Not set by any constructor, so it stays null until assigned.
            get;
            set;
        }
    }

    /// <summary>
    /// 组件的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
    public sealed class PackageAttribute : Attribute
    {
        /// <summary>
        /// 获取或设置组件的名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置组件的加载模式
        /// </summary>
        public LoadingMode LoadingMode
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置组件所属的类别
        /// </summary>
        public Categories[] BelongToCategories
        {
            get;
            set;
        }

    }

    /// <summary>
    /// 组件依赖的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PackageDependencyAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true, so a class can declare one dependency per attribute instance.
        /// </summary>
        private readonly string m_PackageName;

        /// <summary>
        /// 初始化<see cref="PackageDependencyAttribute"/>类的新实例
        /// </summary>
        public PackageDependencyAttribute(string packageName)
        {
            m_PackageName = packageName;
        }

        /// <summary>
        /// 组件的名称
        /// </summary>
        public string PackageName
        {
            get
            {
                return m_PackageName;
            }
        }
    }
}

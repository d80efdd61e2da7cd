/*
 * A package whose SetUp registers DummyPackage as an IPackage named "DummyPackage", with a managed
 * lifetime.
 */
using System.Windows.Forms;

namespace Inkjet.Core.Packages
{
    /// <summary>
    /// 某一组件的虚类
    /// </summary>
    public class DummyPackage : IPackage
    {
        public void SetUp(IAiOContainer container)
        {
            container.Register<IPackage, DummyPackage>("DummyPackage", new ManagedLifetimeManager());
        }

    }
}

/*
 * Base class for behaviors bound to one region. Region must be set before Attach, which marks the
 * behavior attached and then runs the subclass's DoAttach. From then on Region cannot be
 * reassigned. The generic form adds a settable target control.
 */
namespace Inkjet.Core.Regions
{
    using System;
    using Inkjet.Core.Regions;

    public abstract class AttachedBehavior : IAttachedBehavior
    {
        private IRegion m_Region;

        public IRegion Region
        {
            get { return m_Region; }
            set { if (IsAttached) { throw new InvalidOperationException(); } m_Region = value; }
        }

        public void Attach()
        {
            if (m_Region == null)
            { throw new InvalidOperationException(); }

            // Set before DoAttach runs, so Region stays locked even if DoAttach throws.
            IsAttached = true;
            DoAttach();
        }

        public bool IsAttached
        { get; private set; }

        protected abstract void DoAttach();
    }

    public abstract class AttachedBehavior<T> : AttachedBehavior, IAttachedBehavior<T>
        where T : class
    {
        public T TargetControl { get; set; }
    }

}

/*
 * Creates the home view and its presentation model and links them. It then adds the view to the
 * region registered as "WorkspaceRegion", activates it, and subscribes to workflow-switch events.
 * Whenever the switch leaves no current workflow, the same view is activated again. Both at
 * startup and on that return, keyboard focus moves to the control located as "HeaderBarView" if
 * one is found. The constructor initializes before it subscribes, so the region and view fields
 * are already set when a switch event reaches the handler.
 */
using System;
using Inkjet.Core;

using Inkjet.Core.Events;

using Inkjet.Core.Regions;
using System.Windows.Forms;

using Inkjet.Core.Workflow;


namespace Inkjet.Home
{
    public class HomePresenter
    {
        private readonly IAiOContainer m_Container;
        /// <summary>
        /// Captured once during initialization and reused by OnWorkflowSwitched to bring the home
        /// view back.
        /// </summary>
        private IRegion m_HomePageRegion;

        public HomePresenter(IAiOContainer container)
        {
            m_Container = container;
            InitializeViewAndModel();
            SubscribeEvents();
        }


        // Properties
        public HomePresentationModel Model
        {
            get;
            private set;
        }
        public Winform.HomeView View
        {
            get;
            private set;
        }

        private void InitializeViewAndModel()
        {
            View = new Winform.HomeView();
            Model = new HomePresentationModel();
            // The view holds the model only through this plain assignment; the view reads it
            // later, when a button or the picture box is clicked.
            View.ViewModel = Model;

            var regionManager = m_Container.Resolve<IRegionManager>();
            m_HomePageRegion = regionManager.Regions["WorkspaceRegion"];
            m_HomePageRegion.Add(View);
            m_HomePageRegion.Activate(View);
            //set focus back to header bar after switching back to home view from a task
            Control headerBarControl = ServiceLocator.Current.GetService<Control>("HeaderBarView");
            // The service lookup may yield null; in that case focus is left where it is.
            if (headerBarControl != null)
            {
                 headerBarControl.Focus();
            }            
        }

        private void SubscribeEvents()
        {
            IEventAggregator events = m_Container.Resolve<IEventAggregator>();

            Event<WorkflowSwitchedEventArgs> enableBouncyFaceEvent = events
                .GetEvent<Event<WorkflowSwitchedEventArgs>>();
            enableBouncyFaceEvent.Subscribe(OnWorkflowSwitched);
        }

        private void OnWorkflowSwitched(WorkflowSwitchedEventArgs args)
        {
            // A non-null current workflow means a task is now running, so the home view is left
            // alone. Only a switch to no workflow reactivates home.
            if (args.CurrentWorkflow != null)
            {
                return;
            }
            m_HomePageRegion.Activate(View);
            //set focus back to header bar after quitting workflow
            Control headerBarControl = ServiceLocator.Current.GetService<Control>("HeaderBarView");
            if (headerBarControl != null)
            {
                headerBarControl.Focus();
            }            
        }
    }

}

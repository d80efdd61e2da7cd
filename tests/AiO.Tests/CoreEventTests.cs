using System;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Core.Events;
using Xunit;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class CoreEventTests
    {
        [Fact]
        public void PublishReachesSubscribersOnEachThreadThroughTheirFilters()
        {
            IEventAggregator aggregator = new EventAggregator();
            Event<string> ev = aggregator.GetEvent<Event<string>>();
            Assert.Same(ev, aggregator.GetEvent<Event<string>>());

            // The UI thread is a fresh one, so no quit message another test left in a message
            // queue ends its loop early.
            int mainThread = 0;
            string onPublisher = null, filtered = null;
            int uiThread = 0, backgroundThread = 0;
            var background = new ManualResetEvent(false);
            Action<string> publisherAction = s => onPublisher = s;
            ev.Subscribe(publisherAction);
            // This filter passes only strings starting with "keep", so "drop me" never reaches it.
            ev.Subscribe(s => filtered = s, ThreadOption.PublisherThread, true, s => s.StartsWith("keep"));
            ev.Subscribe(s => { backgroundThread = Thread.CurrentThread.ManagedThreadId; background.Set(); },
                ThreadOption.BackgroundThread, true);

            var ui = new Thread(() =>
            {
                mainThread = Thread.CurrentThread.ManagedThreadId;
                var form = new Form();
                // This subscribes from the UI thread. Closing the form ends Application.Run, which
                // lets Join return.
                ev.Subscribe(s => { uiThread = Thread.CurrentThread.ManagedThreadId; form.Close(); }, ThreadOption.UIThread, true);
                // The publish comes from another thread, so the UI subscriber must be moved back
                // onto the form's thread.
                form.Shown += (sender, e) => new Thread(() => ev.Publish("drop me")).Start();
                Application.Run(form);
            });
            // Windows Forms needs a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(10000));

            Assert.Equal("drop me", onPublisher);
            Assert.Null(filtered);
            Assert.Equal(mainThread, uiThread);
            // Background delivery is asynchronous, so it is awaited before its thread id is read.
            Assert.True(background.WaitOne(5000));
            Assert.NotEqual(mainThread, backgroundThread);

            ev.Publish("keep me");
            Assert.Equal("keep me", filtered);

            // After unsubscribing, the action keeps the value from its last delivery.
            ev.Unsubscribe(publisherAction);
            Assert.False(ev.Contains(publisherAction));
            ev.Publish("keep again");
            Assert.Equal("keep me", onPublisher);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Inkjet.Core;
using Inkjet.Core.Events;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;
using Xunit;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class CoreTrayTests
    {
        private static MediaElement Element(string name)
        {
            return new ImageMediaFile(name, "/tmp/" + name).CreateMediaElement();
        }

        /// <summary>The tray's elements in tray order.</summary>
        private static MediaElement[] Order(IMediaElementTray tray)
        {
            return tray.ObservableElements.Select(info => info.MediaElement).ToArray();
        }

        [Fact]
        public void TraysAddInsertRemoveMoveAndSelect()
        {
            var shell = new CoreShell();
            shell.Run();
            IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
            IMediaElementTray videoTray = ServiceLocator.Current.GetService<IMediaElementTray>("VideoTray");
            Assert.NotSame(tray, videoTray);
            var published = new List<MediaElementChangedEventArgs>();
            ServiceLocator.Current.GetService<IEventAggregator>().GetEvent<Event<MediaElementChangedEventArgs>>()
                .Subscribe(published.Add, true);

            MediaElement a = Element("a.jpg"), b = Element("b.jpg"), c = Element("c.jpg"), d = Element("d.jpg");
            tray.AddRange(new[] { a, b }).Insert(c, 0);
            Assert.Equal(new[] { c, a, b }, Order(tray));
            Assert.Equal(3, published.Count);
            Assert.Same(a, ServiceLocator.Current.GetService<ITrayService>().GetWithPath("/tmp/a.jpg"));

            tray.Move(new[] { c }, 2);
            Assert.Equal(new[] { a, b, c }, Order(tray));
            tray.InsertRange(new[] { d }, 1);
            Assert.Equal(new[] { a, d, b, c }, Order(tray));

            tray.MultiSelect = false;
            tray.Select(a);
            tray.Select(b);
            Assert.Equal(new[] { b }, tray.SelectedMediaElements);
            MediaElement e = Element("e.jpg");
            tray.Replace(e, b);
            Assert.Equal(new[] { a, d, e, c }, Order(tray));
            Assert.Same(e, tray.SelectedMediaElement);

            tray.Remove(d);
            tray.RemoveSelected();
            Assert.Equal(new[] { a, c }, Order(tray));
            Assert.Equal(2, tray.MediaElements.Count);
            Assert.Empty(videoTray.MediaElements);
            shell.Form.Dispose();
        }

        [Fact]
        public void DiscardedInfoIsCollectedWhileItsElementLives()
        {
            MediaElement element = Element("f.jpg");
            WeakReference info = null;
            var thread = new Thread(() => info = new WeakReference(new MediaElementInfo(element)));
            thread.Start();
            thread.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(info.IsAlive);
            GC.KeepAlive(element);
        }
    }
}

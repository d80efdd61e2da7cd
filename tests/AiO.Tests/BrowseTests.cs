using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Inkjet.Core;
using Inkjet.Core.Events;
using Inkjet.Core.Media;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// The Browse page's presentation model on a desktop folder of pictures: the folder's files
    /// listed, then sorted by name (numbers in names by value) and by date taken.
    /// </summary>
    [Collection("Inkjet.Core")]
    public class BrowseTests : IDisposable
    {
        private readonly string m_Desktop = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Desktop");
        private readonly string m_Folder = "browse-pictures-" + Guid.NewGuid().ToString("N");
        private readonly bool m_DesktopMade;

        public BrowseTests()
        {
            m_DesktopMade = !Directory.Exists(m_Desktop);
            Directory.CreateDirectory(Path.Combine(m_Desktop, m_Folder));
            var container = new AiOContainer();
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
            container.Register<IServiceLocator>(new ServiceLocator(container));
            container.Register<IEventAggregator>(new EventAggregator());
        }

        public void Dispose()
        {
            ServiceLocator.SetLocatorProvider(null);
            Directory.Delete(m_DesktopMade ? m_Desktop : Path.Combine(m_Desktop, m_Folder), true);
        }

        private void Picture(string name)
        {
            using (var bitmap = new Bitmap(20, 20))
            {
                bitmap.Save(Path.Combine(m_Desktop, m_Folder, name), System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>This test's folder, as the desktop source lists it.</summary>
        private MediaFolder TestFolder(MediaCenter center)
        {
            MediaFolder desktop = center.GetSources().Single();
            Assert.True(desktop.RefreshSubFolders());
            return desktop.SubFolders.Single(f => f.Name == m_Folder);
        }

        /// <summary>The page's presentation model (internal to the Browse part), reached by reflection.</summary>
        private class Model
        {
            private readonly object m_Model;

            public Model(MediaCenter center)
            {
                Type type = typeof(MediaCenter).Assembly.GetType("Inkjet.Browse.BrowsePresentationModel");
                m_Model = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { center }, null);
            }

            public ObservableObjectCollection<MediaFile> Files
            {
                get { return (ObservableObjectCollection<MediaFile>)m_Model.GetType().GetProperty("MediaFileCollection").GetValue(m_Model, null); }
            }

            public string[] Names { get { return Files.Select(f => f.Name).ToArray(); } }

            /// <summary>The names once the model's list holds them in this order (it is filled and
            /// sorted on worker threads), else the last order seen after five seconds.</summary>
            public string[] NamesWhen(params string[] expected)
            {
                string[] names = null;
                for (int i = 0; i < 100; i++)
                {
                    try { names = Names; } catch (ArgumentOutOfRangeException) { }
                    if (names != null && names.SequenceEqual(expected)) break;
                    Thread.Sleep(50);
                }
                return names;
            }

            /// <summary>Sorts; the model's list may still be changing on its worker thread just after
            /// the browse completes, which the sort does not lock against, so a sort that met a
            /// change is asked again.</summary>
            public void Sort(string method)
            {
                for (int i = 0; ; i++)
                {
                    try { m_Model.GetType().GetProperty("SortMethod").SetValue(m_Model, method, null); return; }
                    catch (TargetInvocationException e) when (e.InnerException is ArgumentOutOfRangeException && i < 20) { Thread.Sleep(50); }
                }
            }

            public int SelectedCount
            {
                get { return ((ObservableObjectCollection<MediaFile>)m_Model.GetType().GetProperty("SelectedFileCollection").GetValue(m_Model, null)).Count; }
            }

            public void OnBrowseStarted(System.Action action)
            {
                EventInfo browseStarted = m_Model.GetType().GetEvent("BrowseStarted", BindingFlags.Instance | BindingFlags.NonPublic);
                browseStarted.GetAddMethod(true).Invoke(m_Model, new object[] { new EventHandler((s, e) => action()) });
            }

            public void Browse(MediaFolder folder, EventWaitHandle completed)
            {
                EventInfo browseCompleted = m_Model.GetType().GetEvent("BrowseCompleted", BindingFlags.Instance | BindingFlags.NonPublic);
                browseCompleted.GetAddMethod(true).Invoke(m_Model, new object[] { new EventHandler((s, e) => completed.Set()) });
                m_Model.GetType().GetMethod("BrowseFolder").Invoke(m_Model, new object[] { folder });
            }
        }

        [Fact]
        public void FolderListedAndSortedByNameAndDateTaken()
        {
            Picture("img10.png");
            Picture("img9.png");
            Picture("b.png");
            var center = new MediaCenter();
            var model = new Model(center);
            MediaFolder folder = TestFolder(center);
            var done = new ManualResetEvent(false);

            model.Browse(folder, done);

            Assert.True(done.WaitOne(10000));
            Assert.Equal(new[] { "b.png", "img9.png", "img10.png" }, model.NamesWhen("b.png", "img9.png", "img10.png"));
            // The model raises BrowseCompleted first and then, on the same worker, sets the order back
            // to name A-Z: the user's sort comes after that.
            Thread.Sleep(500);

            model.Sort("namedesc");
            Assert.Equal(new[] { "img10.png", "img9.png", "b.png" }, model.NamesWhen("img10.png", "img9.png", "b.png"));

            MediaFile b = model.Files.Single(f => f.Name == "b.png");
            b.DateTaken = new DateTime(2020, 1, 1);
            model.Files.Single(f => f.Name == "img9.png").DateTaken = new DateTime(2021, 1, 1);
            model.Files.Single(f => f.Name == "img10.png").DateTaken = new DateTime(2020, 1, 1);

            model.Sort("datedesc");
            // Equal dates keep name order A-Z in both directions.
            Assert.Equal(new[] { "img9.png", "b.png", "img10.png" }, model.NamesWhen("img9.png", "b.png", "img10.png"));
            model.Sort("dateasc");
            Assert.Equal(new[] { "b.png", "img10.png", "img9.png" }, model.NamesWhen("b.png", "img10.png", "img9.png"));
        }

        [Fact]
        public void FilesSelectedAsTheBrowseStartsStayInTheSelection()
        {
            Picture("a.png");
            Picture("b.png");
            var center = new MediaCenter();
            var model = new Model(center);
            MediaFolder folder = TestFolder(center);
            // Each file is marked selected as it is listed, as a file already in the tray is; the
            // files are listed on the browse's worker while the start notice is still running.
            ServiceLocator.Current.GetService<IEventAggregator>().GetEvent<Event<MediaFileBrowsingEventArgs>>().Subscribe(e => e.Selected = true, ThreadOption.PublisherThread, true);
            var done = new ManualResetEvent(false);
            model.OnBrowseStarted(() => done.WaitOne(10000));

            model.Browse(folder, done);

            Assert.True(done.WaitOne(10000));
            Assert.Equal(2, model.SelectedCount);
        }

        [Fact]
        public void TheSourceTreeOfVideosListsTheVideoLibrary()
        {
            var center = new MediaCenter();
            Type type = typeof(MediaCenter).Assembly.GetType("Inkjet.Browse.SourceTreeViewModel");
            object tree = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { center }, null);

            type.GetProperty("BrowseMediaTypeSource").SetValue(tree, SourceMediaType.Video, null);

            object root = ((System.Collections.IEnumerable)type.GetProperty("FirstGeneration").GetValue(tree, null)).Cast<object>().Single();
            MediaFolder folder = (MediaFolder)root.GetType().GetProperty("MediaFolder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(root, null);
            Assert.IsAssignableFrom<VideoMediaLibrary>(folder.Library);
        }

        [Fact]
        public void AFolderSelectedInTheTreeIsTheTreesSelectedItem()
        {
            UiThread.Run(() =>
            {
                Assembly aio = typeof(MediaCenter).Assembly;
                object model = Activator.CreateInstance(aio.GetType("Inkjet.Browse.SourceTreeViewModel"), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new MediaCenter() }, null);
                object list = Activator.CreateInstance(aio.GetType("Inkjet.Browse.BrowseTreeList"), true);
                list.GetType().GetProperty("Model").SetValue(list, model, null);
                var tree = (CommonControls.List.TreeList)list.GetType().GetField("m_TreeList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);

                tree.SelectedNode = tree.RootNode.ChildNodes[0];

                object item = list.GetType().GetProperty("SelectedItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list, null);
                Assert.NotNull(item);
                Assert.Equal(tree.SelectedNode.Text, item.GetType().GetProperty("DisplayName").GetValue(item, null));
            });
        }
    }
}

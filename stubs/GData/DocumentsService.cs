// Stand-in for the documents half of the Google Data API client library (Google.GData.Documents,
// Google.Documents and the Google.GData.Client types they use), which no package registry here
// serves. Written from its callers in 056 (GoogleDocManager, GoogleDocLoginForm, ErrorHandler).
// Each account's documents live in the local folder of stubs/WebPhotoStore:
//   <root>/GoogleDocs/<account>/<folder>/<document file>
// sub-folders are document folders, files are documents (an upload keeps the file it was sent;
// no OCR conversion happens here). Entry content and page links are file:// URLs of those
// folders and files. Sign-in accepts any non-empty account and password and issues a token kept in
// <root>/GoogleDocs/tokens.txt; a token never issued is refused (AuthenticationException). The
// captcha path: while <root>/GoogleDocs/captcha.txt exists, a sign-in must carry the captcha token
// and the answer written in that file (the captcha picture is <root>/GoogleDocs/captcha.png).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Documents;
using Google.GData.Documents;
using WebPhotoStore;

namespace Google.GData.Client
{
    public class AuthenticationException : GDataRequestException
    {
        public AuthenticationException(string message) : base(message) { }
    }

    public class GDataRequestFactory
    {
        public bool KeepAlive { get; set; }
    }

    public class AtomContent
    {
        public string AbsoluteUri { get; set; }
    }

    public partial class AtomEntry
    {
        public string Id { get; set; }
        public AtomContent Content { get; set; }
        public Uri AlternateUri { get; set; }
    }

    public class GDataCredentials
    {
        public GDataCredentials(string token)
        {
            ClientToken = token;
        }

        public string ClientToken { get; private set; }
    }

    public class RequestSettings
    {
        public RequestSettings(string applicationName, GDataCredentials credentials)
        {
            ApplicationName = applicationName;
            Credentials = credentials;
        }

        public string ApplicationName { get; private set; }
        public GDataCredentials Credentials { get; private set; }
        public bool AutoPaging { get; set; }
        public int PageSize { get; set; }
        public bool UseSSL { get; set; }
    }

    public class Entry
    {
        public AtomEntry AtomEntry { get; protected set; }
    }

    public class Feed<T> where T : Entry
    {
        internal Feed(IEnumerable<T> entries)
        {
            Entries = entries.ToList();
        }

        public IEnumerable<T> Entries { get; private set; }
    }
}

namespace Google.GData.Documents
{
    using Google.GData.Client;

    public class DocumentEntry : AtomEntry
    {
    }

    public class DocumentsListQuery : FeedQuery
    {
        public static string documentsBaseUri = "file:///documents/feeds/default/private/full";

        public int NumberToRetrieve { get; set; }
    }

    public class DocumentsService
    {
        internal static LocalPhotoStore Store { get { return new LocalPhotoStore("GoogleDocs"); } }
        private string m_Username;
        private string m_Password;
        private string m_Token;

        public DocumentsService(string applicationName)
        {
            ApplicationName = applicationName;
            RequestFactory = new GDataGAuthRequestFactory();
        }

        public string ApplicationName { get; private set; }

        public GDataRequestFactory RequestFactory { get; private set; }

        public void setUserCredentials(string username, string password)
        {
            m_Username = username;
            m_Password = password;
        }

        public void SetAuthenticationToken(string token)
        {
            m_Token = token;
        }

        public string QueryClientLoginToken()
        {
            if (string.IsNullOrEmpty(m_Username) || string.IsNullOrEmpty(m_Password))
                throw new InvalidCredentialsException("BadAuthentication");
            var factory = (GDataGAuthRequestFactory)RequestFactory;
            string captchaFile = Path.Combine(Store.Folder, "captcha.txt");
            if (File.Exists(captchaFile))
            {
                string answer = File.ReadAllText(captchaFile).Trim();
                if (factory.CaptchaToken != "captcha" || !string.Equals(factory.CaptchaAnswer, answer, StringComparison.OrdinalIgnoreCase))
                    throw new CaptchaRequiredException("CaptchaRequired", LocalPhotoStore.Url(Path.Combine(Store.Folder, "captcha.png")), "captcha");
            }
            // Any non-empty password is accepted here; the real ClientLogin refuses a wrong
            // password.
            try { m_Token = Store.IssueToken(m_Username); }
            catch (UnauthorizedAccessException ex) { throw new InvalidCredentialsException(ex.Message); }
            return m_Token;
        }

        internal static string AccountFolder(string token)
        {
            try { return Store.AccountFolder(Store.AccountOf(token)); }
            catch (UnauthorizedAccessException ex) { throw new AuthenticationException(ex.Message); }
        }

        public AtomFeed Query(DocumentsListQuery query)
        {
            var feed = new AtomFeed();
            foreach (Document doc in DocumentsRequest.Walk(AccountFolder(m_Token), null).Take(query.NumberToRetrieve > 0 ? query.NumberToRetrieve : int.MaxValue))
                feed.Entries.Add(doc.AtomEntry);
            return feed;
        }

        public AtomEntry Insert(Uri feedUri, Stream stream, string contentType, string documentName)
        {
            string folder = AccountFolder(m_Token);
            if (feedUri.GetLeftPart(UriPartial.Path) != new Uri(DocumentsListQuery.documentsBaseUri).GetLeftPart(UriPartial.Path))
                throw new GDataRequestException("Unknown feed: " + feedUri);
            if (string.IsNullOrEmpty(documentName) || documentName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new GDataRequestException("Invalid document name.");
            string name = Path.GetFileNameWithoutExtension(documentName);
            string ext = Path.GetExtension(documentName);
            string path = Path.Combine(folder, documentName);
            // An existing name gets " (2)", " (3)" and so on added before the extension, whereas
            // the service keeps several documents of the same title side by side.
            for (int n = 2; File.Exists(path); n++)
                path = Path.Combine(folder, string.Format("{0} ({1}){2}", name, n, ext));
            using (FileStream file = File.Create(path))
                stream.CopyTo(file);
            return DocumentsRequest.EntryOf(path);
        }
    }
}

namespace Google.Documents
{
    using Google.GData.Client;

    public class Document : Entry
    {
        public enum DocumentType
        {
            Unknown,
            Document,
            Spreadsheet,
            Presentation,
            PDF,
            Folder,
        }

        public Document()
        {
            AtomEntry = new DocumentEntry();
            ParentFolders = new List<string>();
        }

        public DocumentEntry DocumentEntry { get { return (DocumentEntry)AtomEntry; } }
        public DocumentType Type { get; set; }
        public string Title { get; set; }
        public List<string> ParentFolders { get; private set; }
    }

    public class DocumentsRequest
    {
        private readonly RequestSettings m_Settings;

        public DocumentsRequest(RequestSettings settings)
        {
            m_Settings = settings;
        }

        private string AccountFolder
        {
            get { return DocumentsService.AccountFolder(m_Settings.Credentials == null ? null : m_Settings.Credentials.ClientToken); }
        }

        public Feed<Document> GetEverything()
        {
            // Every entry comes back at once; PageSize and AutoPaging are never read, while the
            // library without AutoPaging returns only the first page.
            return new Feed<Document>(Walk(AccountFolder, null));
        }

        /// <summary>Creates a folder at the top of the account.</summary>
        public Document CreateDocument(Document document)
        {
            string account = AccountFolder;
            // This stub can create only folders; the service can also create empty documents.
            if (document.Type != Document.DocumentType.Folder)
                throw new GDataRequestException("Only folders can be created empty.");
            if (string.IsNullOrEmpty(document.Title) || document.Title.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new GDataRequestException("Invalid folder name.");
            string path = Path.Combine(account, document.Title);
            Directory.CreateDirectory(path);
            return Describe(path, null);
        }

        /// <summary>Files the document named by entry.DocumentEntry.Id into the folder whose
        /// content feed is <paramref name="folderContentUri"/>.</summary>
        public T Insert<T>(Uri folderContentUri, T entry) where T : Document
        {
            string account = AccountFolder;
            string folder = Path.GetFullPath(folderContentUri.LocalPath);
            string source = Path.GetFullPath(DocumentsService.Store.PathOf(entry.DocumentEntry.Id));
            if (!Directory.Exists(folder) || !Inside(folder, account) || !File.Exists(source) || !Inside(source, account))
                throw new GDataRequestException("Not found.");
            string target = Path.Combine(folder, Path.GetFileName(source));
            for (int n = 2; File.Exists(target); n++)
                target = Path.Combine(folder, string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(source), n, Path.GetExtension(source)));
            // The file is moved, so it leaves its former folder, while the service adds the
            // document to the folder and keeps its other parents.
            File.Move(source, target);
            return (T)Describe(target, DocumentsService.Store.IdOf(folder));
        }

        private static bool Inside(string path, string folder)
        {
            return path.StartsWith(Path.GetFullPath(folder) + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }

        internal static IEnumerable<Document> Walk(string folder, string parentId)
        {
            if (!Directory.Exists(folder))
                yield break;
            foreach (string dir in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
            {
                yield return Describe(dir, parentId);
                foreach (Document inner in Walk(dir, DocumentsService.Store.IdOf(dir)))
                    yield return inner;
            }
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                yield return Describe(file, parentId);
        }

        internal static DocumentEntry EntryOf(string path)
        {
            return Describe(path, null).DocumentEntry;
        }

        private static Document Describe(string path, string parentId)
        {
            var doc = new Document();
            bool isFolder = Directory.Exists(path);
            // Only Folder, PDF and Document are ever given; Spreadsheet and Presentation never
            // are, though the service reports them by kind.
            doc.Type = isFolder ? Document.DocumentType.Folder
                : Path.GetExtension(path).Equals(".pdf", StringComparison.OrdinalIgnoreCase) ? Document.DocumentType.PDF
                : Document.DocumentType.Document;
            doc.Title = isFolder ? Path.GetFileName(path) : Path.GetFileNameWithoutExtension(path);
            if (parentId != null)
                doc.ParentFolders.Add(parentId);
            doc.DocumentEntry.Id = DocumentsService.Store.IdOf(path);
            doc.DocumentEntry.Content = new AtomContent { AbsoluteUri = LocalPhotoStore.Url(path) };
            doc.DocumentEntry.AlternateUri = new Uri(LocalPhotoStore.Url(path));
            return doc;
        }
    }
}

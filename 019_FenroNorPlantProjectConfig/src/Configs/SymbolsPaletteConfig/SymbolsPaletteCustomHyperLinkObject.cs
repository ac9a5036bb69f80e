/*
 * Represents a palette entry that points at a web page. Only the name attribute, the Uri element
 * string and the base fields are written to XML. Reading FavIcon, WebPageTitle or an empty Name
 * lazily calls UpdateImageAndName. That call blocks while it downloads the page head to scrape its
 * title, then fetches /favicon.ico from the same host, and it marks the current Uri as fetched.
 * AssignFrom raises IsAssignFrom on both objects, so property reads made while copying never reach
 * the network. Compare and equality look only at the persisted fields.
 */
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable()]
    public class SymbolsPaletteCustomHyperLinkObject : SymbolsPaletteCustomObject
    {
        private static ILog Log => LogHelper.Log();

        public SymbolsPaletteCustomHyperLinkObject()
        {
            CustomObjectType = CustomObjectType.HyperLink;
        }
        public SymbolsPaletteCustomHyperLinkObject(Uri uri) : base()
        {
            CustomObjectType = CustomObjectType.HyperLink;
            Uri = uri;
        }
        public SymbolsPaletteCustomHyperLinkObject(string uriString): base() 
        {
            CustomObjectType = CustomObjectType.HyperLink;
            // new Uri(string) throws UriFormatException for a relative or malformed string.
            Uri = new Uri(uriString);
        }
        private Uri? _uri;
        [XmlIgnore]
        public Uri? Uri 
        { 
            get { return _uri; }
            set 
            {
                _uri = value;
                // Clearing the flag lets UpdateImageAndName run again for the new address. The
                // getters still call it only while their own cached value is empty.
                _dataFetchedFromUri = false;
            }
        }

        /// <summary>
        /// The Uri is stored in XML as its string and hidden from property grids and IntelliSense.
        /// On load, a null value clears the Uri and a non-absolute string throws.
        /// </summary>
        [XmlElement("Uri"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string? UriString 
        { 
            get 
            { 
                return (Uri == null) ?
                    null : 
                    Uri.ToString();
            }
            set 
            { 
                Uri = (value == null) ?
                    null : 
                    new Uri(value); 
            } 
        }

        /// <summary>
        /// Set after the first fetch attempt for a non-null Uri, whether it succeeded or failed, so
        /// later reads do not download again.
        /// </summary>
        private bool _dataFetchedFromUri = false;

        private Image? _favIcon;
        [XmlIgnore] 
        public Image? FavIcon { 
            get 
            {
                // The network is touched only when no icon is cached and no fetch has been made
                // for the current Uri.
                if ((_favIcon == null) && 
                    (!_dataFetchedFromUri))
                {
                    UpdateImageAndName(_uri);
                }
                return _favIcon;
            }
            set { _favIcon = value; } 
        }

        private string? _webPageTitle;
        [XmlIgnore] public string? WebPageTitle
        {
            get
            {
                if (
                        (string.IsNullOrEmpty(_webPageTitle)) &&
                        (!_dataFetchedFromUri)
                    )
                {
                    UpdateImageAndName(_uri);
                }
                // The fallback to the full Uri text is stored in _webPageTitle, so GetWebPageTitle
                // later returns it without downloading.
                if (string.IsNullOrEmpty(_webPageTitle) && _uri != null)
                {
                    _webPageTitle = _uri.ToString();
                }
                return _webPageTitle;
            }
            set { _webPageTitle = value; }
        }

        private string? _name;
        [XmlAttribute("name")]
        public string? Name
        {
            get 
            {
                // An empty name is filled from WebPageTitle on read, which may trigger the
                // download. The result is stored directly and skips the HtmlDecode in the setter.
                if (string.IsNullOrEmpty(_name)) { 
                    _name = WebPageTitle; 
                }
                return _name; 
            }
            set 
            {
                if (value != null)
                {
                    // Stored names are HTML-decoded, so "A &amp; B" becomes "A & B". A title
                    // scraped from HTML reads the same way.
                    _name = HttpUtility.HtmlDecode(value);
                }
                else
                { 
                    _name = value; 
                }
            }
        }
        /// <summary>
        /// DisplayName and LocalizedDisplayName pass through to Name, so reading them can also
        /// start the fetch.
        /// </summary>
        [XmlIgnore]
        public string? DisplayName {
            get { return Name; }
            set { Name = value; }
        }

        [XmlIgnore]
        public string? LocalizedDisplayName { get { return this.DisplayName; } }

        [XmlIgnore]
        public string ClassIdentifier
        {
            get
            {
                // The Uri text serves as the identifier, so a Uri must be set before this is read.
                return UriString.ToString();
            }
        }
        /// <summary>
        /// Runs only outside AssignFrom and only once per Uri. It clears the icon, title and error,
        /// then with a non-null uri fetches the title and icon in turn. With a null uri the fields
        /// stay cleared and the fetched flag stays false. updateName forces the scraped title over
        /// an existing name.
        /// </summary>
        public void UpdateImageAndName(Uri? uri, bool updateName = false)
        {
            if (!IsAssignFrom &&
                !_dataFetchedFromUri)
            {
                // Clearing the cached values matters because GetWebPageTitle and GetFavIconAsync
                // both return early when a value is already present.
                FavIcon = null;
                WebPageTitle = null;
                ErrorText = null;
                if (uri != null)
                {
                    try
                    {
                        var webPageTitle = GetWebPageTitle(uri);
                        if (updateName || string.IsNullOrEmpty(_name))
                        {
                            _name = webPageTitle;
                        }
                        if (string.IsNullOrEmpty(_name))
                        {
                            // Fallback name built from the path, e.g. "/docs/setup" becomes " docs
                            // setup", and any "?" becomes "-".
                            _name = Uri.LocalPath.ToString().Replace("/", " ").Replace("?", "-");
                        }
                        GetFavIcon(uri);
                    }
                    catch (Exception ex) 
                    { 
                        // The exception message goes to ErrorText, which turns HasErrors true; the
                        // Uri is still marked as fetched.
                        this.ErrorText = ex.Message;
                    }
                    _dataFetchedFromUri = true;
                }
            }
        }

        public void GetFavIcon(Uri uri)
        {
            // The download runs on a thread-pool thread while GetResult blocks the caller. That
            // way its continuations do not need the caller's synchronization context, which the
            // blocking wait holds.
            Task.Run(async () =>
            {
                await GetFavIconAsync(uri);
            }).GetAwaiter().GetResult();
        }

        private async Task GetFavIconAsync(Uri uri)
        {
            if (_favIcon == null)
            {
                try
                {
                    var faviconUrl = new UriBuilder(uri.Scheme, uri.Host, uri.Port, "favicon.ico");
                    using (var client = new HttpClient())
                    {
                        var response = await client.GetAsync(faviconUrl.Uri);
                        // A non-success status throws into the catch below, which leaves _favIcon
                        // null.
                        response.EnsureSuccessStatusCode();
                        using (var stream = await response.Content.ReadAsStreamAsync())
                        using (var image = Image.FromStream(stream))
                        {
                            // Image.FromStream needs its stream for the image's lifetime, so the
                            // pixels are copied into a new Bitmap before both are disposed.
                            _favIcon = new Bitmap(image);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Ignore the error
                }
            }
        }

        public string? GetWebPageTitle(Uri uri)
        {
            // A cached title is returned without any network call.
            if (!string.IsNullOrEmpty(_webPageTitle))
            {
                return _webPageTitle;
            }
            // Blocks until the async read finishes, then returns whatever it stored, which may be
            // null.
            Task.Run(async () =>
            {
                await GetWebPageTitleAsync(uri);
            }).GetAwaiter().GetResult();
            return _webPageTitle;
        }

        private async Task GetWebPageTitleAsync(Uri uri)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var response = await client.GetAsync(uri);
                    response.EnsureSuccessStatusCode();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        // Captures the title text case-insensitively without surrounding
                        // whitespace, e.g. "<TITLE> Home </TITLE>" gives "Home". Text that itself
                        // spans a line break does not match.
                        var titleCheck = new Regex(@"<title>\s*(.+?)\s*</title>",
                                        RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        var bytesToRead = 8092;
                        var buffer = new byte[bytesToRead];
                        var contents = string.Empty;
                        int length = 0;
                        // Each chunk is appended and the whole text is matched again. Reading
                        // stops at the first match, or at "</head>" when no title was found, so
                        // the page body is usually not read.
                        while ((length = await stream.ReadAsync(buffer, 0, bytesToRead)) > 0)
                        {
                            contents += Encoding.UTF8.GetString(buffer, 0, length);
                            var m = titleCheck.Match(contents);
                            if (m.Success)
                            {
                                _webPageTitle = m.Groups[1].Value.ToString();
                                break;
                            }
                            else if (contents.Contains("</head>"))
                            {
                                // No title in the head leaves null, so WebPageTitle falls back to
                                // the Uri text.
                                _webPageTitle = null;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Ignore the error
            }
        }

        /// <summary>
        /// Dark and Dark2020 use the dark symbol image and every other scheme uses the light one.
        /// When that is missing, the favicon is used, which may download, and then the built-in
        /// hyperlink image. A non-empty imagePath naming an existing custom image replaces the
        /// result and is stored through SetSymbolImage; a missing one leaves the earlier result.
        /// </summary>
        public Image? GetSymbolImage(ColorScheme colorScheme, string? imagePath = null)
        {
            Image? rImage = null;
            bool checkDarkSetting = true;
            bool isImagePathProvided = !string.IsNullOrEmpty(imagePath);
            bool hasBeenChecked = false;
            if (colorScheme == ColorScheme.Dark ||
                colorScheme == ColorScheme.Dark2020)
            {
                checkDarkSetting = true;
            }
            else
            { 
                checkDarkSetting = false;            
            }
            if (checkDarkSetting)
            {
                rImage = this.DarkPathSymbolImage;
                if (rImage == null)
                {
                    rImage = this.FavIcon;
                }
            }
            else
            {
                rImage = this.LightPathSymbolImage;
                if (rImage == null)
                {
                    rImage = this.FavIcon;
                }
            }
            if (rImage == null)
            {
                if (checkDarkSetting)
                {
                    rImage = PlantToolsResources.HyperLink_Dark;
                }
                else
                {
                    rImage = PlantToolsResources.HyperLink_Light;
                }
            }
            // Only a non-empty imagePath enters here, since the second condition also requires
            // one.
            if (isImagePathProvided ||
                (rImage == null && !string.IsNullOrEmpty(imagePath)))
            {
                if (!hasBeenChecked)
                {
                    if (!SymbolsPaletteIO.CustomImageExists(imagePath))
                    {
                        imagePath = null;
                    }
                    hasBeenChecked = true;
                }
                if (!string.IsNullOrEmpty(imagePath))
                {
                    rImage = SymbolsPaletteIO.LoadCustomImage(imagePath);
                    this.SetSymbolImage(colorScheme, rImage);
                }
            }
            return rImage;
        }

        [XmlIgnore] public string? ErrorText { get; set; }
        /// <summary>
        /// True while ErrorText holds a message from a failed UpdateImageAndName.
        /// </summary>
        [XmlIgnore] public bool HasErrors { get { return !string.IsNullOrEmpty(ErrorText); } }
        [XmlIgnore] public SymbolsPaletteCustomHyperLinkObject? SaveCopy
        {
            get { return _saveCopy; }
            set
            {
                _saveCopy = value;
            }
        }

        private SymbolsPaletteCustomHyperLinkObject? _saveCopy;

        /// <summary>
        /// The save copy holds only the fields AssignFrom copies; icon, title and error text are
        /// not carried over.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public SymbolsPaletteCustomHyperLinkObject Clone(bool makeSaveCopy = false)
        {
            SymbolsPaletteCustomHyperLinkObject rObject = new SymbolsPaletteCustomHyperLinkObject();
            rObject.AssignFrom(this, makeSaveCopy);

            return rObject;
        }
        public void AssignFrom(SymbolsPaletteCustomHyperLinkObject src, bool makeSaveCopy = false)
        {
            this.IsAssignFrom = src.IsAssignFrom = true;

            this.Name = src.Name?.StringCopy();
            this.Identifier = src.Identifier;
            this.CustomObjectType = src.CustomObjectType;
            this.DarkPathSymbol = src.DarkPathSymbol?.StringCopy();
            this.LightPathSymbol = src.LightPathSymbol?.StringCopy();
            this.UseIdentImages = src.UseIdentImages;
            // Copying the Uri through its string builds a new Uri and leaves this object's fetched
            // flag false, so its icon and title load on first read.
            this.UriString = src.UriString?.StringCopy();

            this.IsAssignFrom = src.IsAssignFrom = false;
        }
        public override string ToString()
        {
            return $"{base.ToString()}: <{CustomObjectType}>, <{Name}>, <{Identifier}>, <{UriString}>";
        }
        /// <summary>
        /// Other instances of this class can set it, which AssignFrom does on its source.
        /// </summary>
        private bool IsAssignFrom { get; set; }
        /// <summary>
        /// Reading Name on either object can trigger a fetch when its name is empty. A null
        /// argument is never equal.
        /// </summary>
        public bool Compare(SymbolsPaletteCustomHyperLinkObject? second)
        {
            if (second == null) return false;
            if ((Name != second.Name) ||
                (Identifier != second.Identifier) ||
                (CustomObjectType != second.CustomObjectType) ||
                (DarkPathSymbol != second.DarkPathSymbol) ||
                (LightPathSymbol != second.LightPathSymbol) ||
                (UseIdentImages != second.UseIdentImages) ||
                (UriString != second.UriString)
                ) return false;
            return true;
        }
        public static bool Equals(object? first, object? second)
        {
            // Two nulls are equal and one null is not. A different type makes the casts throw.
            if ((first == null) && (second == null)) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((SymbolsPaletteCustomHyperLinkObject)first).Compare((SymbolsPaletteCustomHyperLinkObject)second);
        }

        public override bool Equals(object? second)
        {
            if (second == null) return false;

            return (second is SymbolsPaletteCustomHyperLinkObject) && Compare((SymbolsPaletteCustomHyperLinkObject)second);
        }
        /// <summary>
        /// Both operators go through the static Equals, which handles nulls before Compare runs.
        /// </summary>
        public static bool operator ==(SymbolsPaletteCustomHyperLinkObject first, SymbolsPaletteCustomHyperLinkObject second) => Equals(first, second);
        public static bool operator !=(SymbolsPaletteCustomHyperLinkObject first, SymbolsPaletteCustomHyperLinkObject second) => !Equals(first, second);

        /// <summary>
        /// Mixes the same fields as Compare, multiplying by 3 and XORing at each step, with 0 for a
        /// null field.
        /// </summary>
        public override int GetHashCode() => ((((((((7 * 3) ^
                        (Name != null ? Name.GetHashCode() : 0)) * 3 ^
                        (Identifier != null ? Identifier.GetHashCode() : 0)) * 3 ^
                        (CustomObjectType != null ? CustomObjectType.GetHashCode() : 0)) * 3 ^
                        (DarkPathSymbol != null ? DarkPathSymbol.GetHashCode() : 0)) * 3 ^
                        (LightPathSymbol != null ? LightPathSymbol.GetHashCode() : 0)) * 3 ^
                        (UseIdentImages != null ? UseIdentImages.GetHashCode() : 0)) * 3 ^
                        (UriString != null ? UriString.GetHashCode() : 0));
    }
}

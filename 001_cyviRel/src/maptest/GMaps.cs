/*
 * Builds a standalone HTML page that shows a Google map centred on a site, with a marker and an
 * info window already open. It writes the page as UTF-8 and gives a file URI for a browser
 * control. Callers take a path from CreateFullHtmlFilename, pass it to CreatMapHTML, then to
 * CreateBrowserUriFromFullHtmlFilename. Each piece of caller text is escaped for where it lands:
 * HTML-encoded in markup, turned into an escaped literal inside the script, and percent-encoded in
 * the script address.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace maptest
{
    /// <summary>
    /// Writes the Google Maps page of a site (a map centred on the site with one marker whose info
    /// window holds the site name and text) for the map dialog's browser. The page loads the Maps
    /// script from the Internet when it is shown.
    /// </summary>
    public class GMaps
    {
        /// <summary>
        /// The page is kept in the map files folder: "FormGMap" gives ...\MapFiles\FormGMap.html.
        /// </summary>
        public string CreateFullHtmlFilename(string name)
        {
            string folder = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.MapFiles);
            // CreateDirectory does nothing when the folder exists, so the later write always has a
            // folder.
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".html");
        }

        public void CreatMapHTML(string googleMapsKey, string fullHtmlFilename, double latitude, double longitude, string siteName, string siteInfo, int mapWidth, int mapHeight)
        {
            // Invariant formatting keeps a dot, so 51.5 stays "51.5". A comma separator would
            // split the LatLng call into three arguments.
            string lat = latitude.ToString(CultureInfo.InvariantCulture);
            string lon = longitude.ToString(CultureInfo.InvariantCulture);
            // The text is encoded before the line breaks become br tags, so only those inserted
            // tags act as markup.
            string info = "<b>" + WebUtility.HtmlEncode(siteName) + "</b><br/>" + WebUtility.HtmlEncode(siteInfo).Replace("\n", "<br/>");

            StringBuilder html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html>");
            html.AppendLine("<head>");
            html.AppendLine("<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>");
            html.AppendLine("<meta charset=\"utf-8\"/>");
            html.AppendLine("<title>" + WebUtility.HtmlEncode(siteName) + "</title>");
            html.AppendLine("<style>html, body { margin: 0; padding: 0; overflow: hidden; }</style>");
            // A null key becomes empty. Escaping stops characters such as & from adding query
            // parameters.
            html.AppendLine("<script src=\"https://maps.googleapis.com/maps/api/js?key=" + Uri.EscapeDataString(googleMapsKey ?? "") + "\"></script>");
            html.AppendLine("<script>");
            html.AppendLine("function initialize() {");
            html.AppendLine("  var position = new google.maps.LatLng(" + lat + ", " + lon + ");");
            html.AppendLine("  var map = new google.maps.Map(document.getElementById(\"map\"), { zoom: 15, center: position, mapTypeId: google.maps.MapTypeId.ROADMAP });");
            html.AppendLine("  var marker = new google.maps.Marker({ position: position, map: map, title: " + JavaScriptString(siteName) + " });");
            html.AppendLine("  var infoWindow = new google.maps.InfoWindow({ content: " + JavaScriptString(info) + " });");
            html.AppendLine("  google.maps.event.addListener(marker, \"click\", function() { infoWindow.open(map, marker); });");
            // The window is open at load, and clicking the marker reopens it after it is closed.
            html.AppendLine("  infoWindow.open(map, marker);");
            html.AppendLine("}");
            html.AppendLine("</script>");
            html.AppendLine("</head>");
            // The Maps script in the head has loaded by the time onload runs initialize.
            html.AppendLine("<body onload=\"initialize()\">");
            // The div's pixel size sets the map size; the hidden overflow in the style keeps
            // scrollbars away.
            html.AppendLine("<div id=\"map\" style=\"width: " + mapWidth.ToString(CultureInfo.InvariantCulture) + "px; height: " + mapHeight.ToString(CultureInfo.InvariantCulture) + "px\"></div>");
            html.AppendLine("</body>");
            html.AppendLine("</html>");

            // Writing UTF-8 matches the page's declared charset.
            File.WriteAllText(fullHtmlFilename, html.ToString(), Encoding.UTF8);
        }

        public Uri CreateBrowserUriFromFullHtmlFilename(string fullHtmlFilename)
        {
            // GetFullPath makes a relative path absolute, which the Uri constructor needs to give
            // a file URI.
            return new Uri(Path.GetFullPath(fullHtmlFilename));
        }

        private static string JavaScriptString(string text)
        {
            StringBuilder quoted = new StringBuilder("\"");
            foreach (char c in text ?? "")
            {
                // Quotes and backslashes would end or bend the literal, and escaping < and > keeps
                // "</script>" in the text from closing the script block.
                if (c == '\\' || c == '"' || c == '<' || c == '>' || c < ' ')
                {
                    quoted.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    quoted.Append(c);
                }
            }
            return quoted.Append("\"").ToString();
        }
    }
}

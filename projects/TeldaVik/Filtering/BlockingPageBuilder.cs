namespace TeldaVik.Filtering
{

  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.IO;

  using TeldaVik.Utils;

  /// <summary>
  /// Builds a raw HTTP response holding the localized block page, writes it to a temp file and
  /// hands back that file's path.
  /// </summary>
  public class BlockingPageBuilder
  {
    protected static BlockingPageBuilder _instance = null;
    /// <summary>
    /// Lazy singleton with no locking; two threads calling it at once can each create an instance.
    /// </summary>
    public static BlockingPageBuilder getInstance()
    {
      if (_instance == null)
        _instance = new BlockingPageBuilder();
      return _instance;
    }

    protected string basePath = "";
    public BlockingPageBuilder()
    {
      basePath = AppDomain.CurrentDomain.BaseDirectory;
    }

    protected string _locale;
    public string Locale { get => _locale; set => _locale = value; }

    /// <summary>
    /// vars is never read here. Each call rewrites the .dat file for its block type, locale and
    /// calling thread, so requests blocked at once on different threads never share a file.
    /// </summary>
    public string GetBlockingPagePath(BlockingReasons blocktype, Dictionary<string, string> vars = null)
    {
      string file = "default-block.html";

      switch (blocktype)
      {
        case BlockingReasons.BLOCK_REASON_AGEDEXML: file = "agexml-block.html"; break;
        case BlockingReasons.BLOCK_REASON_AGEDEXML_ALLOW_HEADER_OVERW: file = "agexml-block.html"; break;
        case BlockingReasons.BLOCK_REASON_BLACKLIST: file = "blacklist-block.html"; break;
        case BlockingReasons.BLOCK_REASON_EXTRAINFO: file = "extrainfo-block.html"; break;
        case BlockingReasons.BLOCK_REASON_TELDAVIKAPI: file = "jpapi-block.html"; break;
        case BlockingReasons.BLOCK_REASON_TELDAVIKAPI_FORBIDDEN: file = "jpapi99-block.html"; break;
        case BlockingReasons.BLOCK_REASON_TELDAVIKAPI_OTF: file = "otf-block.html"; break;
        case BlockingReasons.BLOCK_REASON_CONTENT_TYPE: file = "contenttpye-block.html"; break;
        case BlockingReasons.BLOCK_REASON_HOSTNAME_UNRESOLVED: file = "unresolved-block.html"; break;
        case BlockingReasons.BLOCK_REASON_PORT: file = "port-block.html"; break;
        case BlockingReasons.BLOCK_REASON_PROCESS: file = "process-block.html"; break;
        case BlockingReasons.BLOCK_REASON_TIMELIMIT: file = "surftime-block.html"; break;
        case BlockingReasons.BLOCK_REASON_NOT_LOGGED_IN: file = "notlogged-block.html"; break;
        // Both browser reasons share one page, so the user sees the same text whether the browser
        // is refused or still waiting for its extension.
        case BlockingReasons.BLOCK_REASON_BROWSER_NOT_ALLOWED:
        case BlockingReasons.BLOCK_REASON_BROWSER_CONNECTION_NOT_ETABLISHED: file = "browser-block.html"; break;
        default: file = "default-block.html"; break;

      }

      string pagePath = basePath;
      string tmpFilePath = SpecialFolder.appDataFolder("net", "TeldaVik") + "tmp";

      // A null or empty locale (not set yet at a German start) or "de" uses the root blocks
      // folder; any other locale uses a subfolder of that name.
      if (string.IsNullOrEmpty(_locale) || _locale == "de")
      {
        pagePath += "blocks" + Path.DirectorySeparatorChar + file;
        tmpFilePath += Path.DirectorySeparatorChar;
      }
      else
      { //Locale is set
        pagePath += "blocks" + Path.DirectorySeparatorChar + _locale + Path.DirectorySeparatorChar + file;
        // Each non-German locale writes to its own folder, e.g. "tmp_en".
        tmpFilePath += "_" + _locale + Path.DirectorySeparatorChar;
      }

      StringBuilder sb = new StringBuilder();

      string contents = "";
      try
      {
        contents = File.ReadAllText(pagePath, System.Text.Encoding.UTF8);
      }
      catch (Exception)
      {
        // If reading the page fails, a minimal page is used so the filter still returns a blocking
        // response.
        contents = "<html><body><h1>Blocked</h1></body></html>";
      }

      sb.AppendLine("HTTP/1.1 200 OK");
      sb.AppendLine("Cache-Control: no-cache");
      sb.AppendLine("Content-Type: text/html; charset=utf-8");
      // Content-Length counts the UTF-8 bytes the file is written with, e.g. "ü" counts as 2.
      sb.AppendLine("Content-Length: " + Encoding.UTF8.GetByteCount(contents));
      sb.AppendLine("");
      sb.AppendLine(contents);

      string path = tmpFilePath + file + "." + System.Threading.Thread.CurrentThread.ManagedThreadId + ".dat";

      Directory.CreateDirectory(tmpFilePath);
      StreamWriter writer = File.CreateText(path);
      writer.Write(sb.ToString());
      writer.Flush();
      writer.Close();

      return path;
    }

  }
}

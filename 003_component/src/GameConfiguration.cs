using System;
using System.Xml;
using UnityEngine;

/// <summary>Responsible to hold game global configuration information.</summary>
public class GameConfiguration
{
    /// <summary>Represents the game path.</summary>
    protected string m_gamePath;
    /// <summary>Represents data files path.</summary>
    private string m_dataPath;
    /// <summary>Represents the server service URL.</summary>
    protected string m_serviceUrl;
    /// <summary>Represents the intro video file name.</summary>
    private string m_introVideo;
    /// <summary>Represents the intro image file name.</summary>
    private string m_introImage;
    /// <summary>Represents the intro image timer in seconds.</summary>
    public float IntroImageTimer = 10;

    /// <summary>
    /// Private, so the only way to create an instance is through
    /// Singleton&lt;GameConfiguration&gt;, which requires a non-public parameterless constructor.
    /// </summary>
    private GameConfiguration()
    {
        m_serviceUrl = string.Empty;
    }

    /// <summary>
    /// Gets the game path for the current platform.
    /// </summary>
    public string GamePath
    {
        get
        {
            // Computed once and cached. On platforms not listed below, no scheme prefix is added
            // and the raw data path is used.
            if (string.IsNullOrEmpty(m_gamePath))
            {
                switch (Application.platform)
                {
                    #region Standalone and editor platforms

                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.LinuxPlayer:
                        // Local platforms need a file URL for WWW to read from disk.
                        m_gamePath = "file://";
                        break;

                    #endregion
                }
                m_gamePath += Application.dataPath + "/";
            }
            return m_gamePath;
        }
    }

    /// <summary>
    /// Gets the data path for the game files.
    /// </summary>
    public string DataPath
    {
        get
        {
            // Without a data-path entry in the configuration, data files are read from the game
            // path.
            if (string.IsNullOrEmpty(m_dataPath))
            {
                return GamePath;
            }
            return m_dataPath;
        }
    }

    /// <summary>
    /// Gets the server's service URL.
    /// </summary>
    public string ServiceUrl
    {
        get { return m_serviceUrl; }
    }

    /// <summary>
    /// Gets the intro video file path.
    /// </summary>
    public string IntroVideo
    {
        get { return DataPath + "intro.ogg"; }
    }

    /// <summary>
    /// Gets the intro image file path.
    /// </summary>
    public string IntroImage
    {
        get { return DataPath + "intro.jpg"; }
    }

    /// <summary>
    /// Loads the configuration from data.
    /// </summary>
    /// <param name="p_xmlData">The xml data.</param>
    /// <returns></returns>
    public bool LoadFromXml(string p_xmlData)
    {
        if (!ParseServerInformation(p_xmlData))
            return false;

        return true;
    }

    protected bool ParseServerInformation(string p_xmlData)
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            // Stops the XML loader from fetching external entities or DTDs while parsing the
            // configuration.
            doc.XmlResolver = null;
            doc.LoadXml(p_xmlData);

            XmlNodeList _config = doc.GetElementsByTagName("server-configuration");
            // Exactly one server-configuration element is required. Zero or several rejects the
            // whole file.
            if (_config.Count != 1)
                return false;

            foreach (XmlNode n in _config[0].ChildNodes)
            {
                if (n.Name.Equals("server-base-address"))
                {
                    m_serviceUrl = n.InnerText;
                }
                else if (n.Name.Equals("data-path"))
                {
                    m_dataPath = n.InnerText;
                }
                else if (n.Name.Equals("intro-image-timer-sec"))
                {
                    // float.Parse follows the current culture, so a decimal separator other than
                    // the local one throws and fails the whole load.
                    IntroImageTimer = float.Parse(n.InnerText);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Failed to parse server information:\n" + p_xmlData + "\n" + ex.Message + "\n" + ex.StackTrace);
            return false;
        }
        return true;
    }
}
